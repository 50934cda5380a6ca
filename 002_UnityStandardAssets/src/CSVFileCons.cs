using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class CSVFileCons : MonoBehaviour
{
    /// <summary>
    /// Loads the constellation table from StreamingAssets, keyed by idcn, with columns idcn and
    /// descript. On Android the file is read through WWW because it sits inside the APK.
    /// </summary>
    public static Dictionary<string, ConstellationInfo> OpenCSV(string name)//读取CSV文件
    {
        Dictionary<string, ConstellationInfo> tempDictionary = new Dictionary<string, ConstellationInfo>();
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW reader = new WWW(Application.streamingAssetsPath + "/" + name);
            while (!reader.isDone) { }
            if (!string.IsNullOrEmpty(reader.error))
            {
                Debug.Log(reader.error);
                return tempDictionary;
            }
            foreach (var item in CSVFileSolarTerms.readcsv(reader.text))
            {
                // A row that is too short or repeats an id is logged and skipped.
                try
                {
                    ConstellationInfo myInfo;
                    myInfo.idcn = item[0];
                    myInfo.descript = item[1];
                    tempDictionary.Add(myInfo.idcn, myInfo);
                }
                catch (Exception e)
                {
                    Debug.LogError("" + e);
                }
            }
        }
        else
        {
            string[] lines = File.ReadAllLines(Application.streamingAssetsPath + "/" + name, Encoding.UTF8);
            // The first line is a header row.
            for (int i = 1; i < lines.Length; i++)
            {
                string[] aryLine = lines[i].Trim().Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (aryLine.Length == 0)
                {
                    continue;
                }
                ConstellationInfo myInfo;
                myInfo.idcn = aryLine[0];
                myInfo.descript = aryLine[1];
                tempDictionary.Add(myInfo.idcn, myInfo);
            }
        }
        return tempDictionary;
    }
}

/*
 * Loads a star table from a CSV file in the streaming-assets folder into a dictionary keyed by
 * star name, each value holding the name, RA, Dec, Dip and Vmag columns in that order. On Android
 * the file is fetched with a blocking WWW request. It is then parsed by the private readcsv, split
 * and makefield helpers, which handle quoted fields, doubled quotes, backslash escapes, a UTF-8
 * byte-order mark and # comment lines. On other platforms the file is read line by line with a
 * plain comma split after the first line. The Android path logs and skips rows it cannot use,
 * while the other path lets such errors throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
/// <summary>
/// 只能读取数据
/// </summary>
public class CSVFile : MonoBehaviour
{
    public static Dictionary<string, Star> OpenCSVDictionary(string name)//读取CSV文件
    {
        Dictionary<string, Star> tempDictionary = new Dictionary<string, Star>();
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW reader = new WWW(Application.streamingAssetsPath + "/" + name);
            // Spins until the download finishes, which makes the call synchronous and blocks the
            // calling thread.
            while (!reader.isDone) { }
            if (!string.IsNullOrEmpty(reader.error))
            {
                Debug.Log(reader.error);
                return tempDictionary;
            }
            List<List<string>> csvData = readcsv(reader.text);
            foreach (var item in csvData)
            {
                // Every parsed line is tried as data; a row with non-numeric or missing columns,
                // or a star name already added, throws, is logged and is left out while the first
                // entry is kept.
                try
                {
                    Star myInfo;
                    myInfo.StarName = item[0];
                    myInfo.RA = double.Parse(item[1]);
                    myInfo.Dec = double.Parse(item[2]);
                    myInfo.Dip = double.Parse(item[3]);
                    myInfo.Vmag = float.Parse(item[4]);
                    tempDictionary.Add(myInfo.StarName, myInfo);
                }
                catch (Exception e)
                {
                    Debug.LogError("" + e);
                }
            }
        }
        else
        {
            // The using declarations close the file also when a row throws.
            using FileStream fs = new FileStream(Application.streamingAssetsPath + "/" + name, FileMode.Open, FileAccess.Read);
            using StreamReader sr = new StreamReader(fs, Encoding.UTF8);

            string strLine = "";
            // Discards the first line as the header.
            sr.ReadLine();
            while ((strLine = sr.ReadLine()) != null)
            {
                strLine = strLine.Trim();
                // Quotes are not parsed here, and RemoveEmptyEntries drops empty fields, so a row
                // such as a,,1,2,3 moves later values one column to the left.
                string[] aryLine = strLine.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (aryLine.Length == 0)
                {
                    continue;
                }
                Star myInfo;
                myInfo.StarName = aryLine[0];
                myInfo.RA = double.Parse(aryLine[1]);
                myInfo.Dec = double.Parse(aryLine[2]);
                myInfo.Dip = double.Parse(aryLine[3]);
                myInfo.Vmag = float.Parse(aryLine[4]);
                // A parse error, a short row or a repeated star name throws out of the method
                // here.
                tempDictionary.Add(myInfo.StarName, myInfo);
            }
            sr.Close();
            fs.Close();
        }
        return tempDictionary;
    }

    static List<List<string>> readcsv(string strin)
    {
        return readcsv(strin, Encoding.UTF8);
    }

    static List<List<string>> readcsv(string strin, Encoding encoding)
    {
        List<List<string>> values = new List<List<string>>();

        // Carriage returns are removed first, so CRLF and LF files split into the same lines.
        strin = strin.Replace("\r", "");
        string[] lines = strin.Split("\n"[0]);
        if (lines.Length > 0)
        {
            // A byte-order mark read as text is the character U+FEFF, which encodes to EF BB BF in
            // UTF-8; those three bytes are cut so the first field does not begin with it.
            byte[] bline = encoding.GetBytes(lines[0]);
            if (bline.Length >= 3)
            {
                if (bline[0] == 0xef && bline[1] == 0xbb && bline[2] == 0xbf)
                {
                    lines[0] = encoding.GetString(bline, 3, bline.Length - 3);
                }
            }
        }

        for (int i = 0; i < lines.Length; i++)
        {
            // Empty lines and lines starting with # produce no row.
            if (string.IsNullOrEmpty(lines[i]) || lines[i].StartsWith("#"))
            {
                continue;
            }
            List<string> fields = split(lines[i], encoding);
            values.Add(fields);
        }
        return values;
    }
    static List<string> split(string line, Encoding encoding)
    {
        // Works on encoded bytes; every byte of a multi-byte UTF-8 character is 0x80 or above, so
        // it never equals a comma, quote or backslash and passes through unchanged.
        byte[] bline = encoding.GetBytes(line);
        List<string> fields = new List<string>();
        int lastIndex = bline.Length - 1;

        List<byte> bfield = new List<byte>();
        bool inquote = false;

        for (int i = 0; i < bline.Length; i++)
        {
            char letter = (char)bline[i];
            switch (letter)
            {
                case ',':
                    if (inquote)
                    {
                        bfield.Add(bline[i]);
                    }
                    else
                    {
                        fields.Add(makefield(ref bfield, encoding));
                        bfield.Clear();
                    }
                    break;
                case '\"':
                    // Each quote flips whether commas split and is kept in the field, so makefield
                    // can strip enclosing quotes and collapse doubled ones afterwards.
                    inquote = !inquote;
                    bfield.Add((byte)'\"');
                    break;
                case '\\':
                    // Backslash-n and backslash-t become newline and tab, backslash-r is dropped,
                    // and any other backslash is kept while the following byte is read normally; a
                    // backslash at the end of the line is kept too.
                    if (i < lastIndex)
                    {
                        letter = (char)bline[i + 1];
                        switch (letter)
                        {
                            case 'n':
                                bfield.Add((byte)'\n');
                                i++;
                                break;
                            case 't':
                                bfield.Add((byte)'\t');
                                i++;
                                break;
                            case 'r':
                                i++;
                                break;
                            default:
                                bfield.Add((byte)'\\');
                                break;
                        }
                    }
                    else
                    {
                        bfield.Add((byte)'\\');
                    }
                    break;
                default:
                    bfield.Add(bline[i]);
                    break;
            }
        }
        // The last field has no comma after it, so it is added once the loop ends.
        fields.Add(makefield(ref bfield, encoding));
        bfield.Clear();
        return fields;
    }
    /// <summary>
    /// Example: "a,""b""" loses its enclosing quotes to become a,""b"", then each doubled quote
    /// collapses to one, giving a,"b"; single unpaired quotes are removed. The list is changed in
    /// place.
    /// </summary>
    static string makefield(ref List<byte> bl, Encoding encoding)
    {
        if (bl.Count > 1)
        {
            if (bl[0] == '\"' && bl[bl.Count - 1] == '\"')
            {
                bl.RemoveAt(0);
                bl.RemoveAt(bl.Count - 1);
            }
        }
        for (int i = 0; i < bl.Count; )
        {
            if (bl[i] == '\"')
            {
                if (i < bl.Count - 1 && bl[i + 1] == '\"')
                {
                    bl.RemoveAt(i + 1);
                    i++;
                }
                else
                {
                    bl.RemoveAt(i);
                }
            }
            else
            {
                i++;
            }
        }
        return encoding.GetString(bl.ToArray());
    }
}

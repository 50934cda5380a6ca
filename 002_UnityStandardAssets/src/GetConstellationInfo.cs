/*
 * Loads the constellation table from 88CONS.csv through CSVFileCons into myDictionary when the
 * component wakes; the first instance to wake becomes Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取星座信息，读取CSV文件
/// </summary>
public class GetConstellationInfo : MonoBehaviour
{
    public static GetConstellationInfo Instance;
    public Dictionary<string, ConstellationInfo> myDictionary = new Dictionary<string, ConstellationInfo>();
    void Awake()
    {          
        if (Instance == null) { Instance = this; }
        myDictionary = CSVFileCons.OpenCSV("88CONS.csv");
    }
}

/*
 * Loads the star table from arxz_all6.csv into myDictionary, keyed by star name, when the
 * component wakes; the first instance to wake becomes Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取恒星信息，读取CSV文件
/// </summary>
public class GetConstellationElementStarsInfo : MonoBehaviour
{
    public static GetConstellationElementStarsInfo Instance;
    public Dictionary<string, Star> myDictionary = new Dictionary<string, Star>();
    void Awake()
    {          
        if (Instance == null) { Instance = this; }
        myDictionary = CSVFile.OpenCSVDictionary("arxz_all6.csv");
    }
}

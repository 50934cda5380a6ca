/*
 * Loads the solar-term table from 24SolarTerms.csv into myDictionary, keyed by its first column,
 * on wake; the first instance to wake becomes Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取节气信息，读取CSV文件
/// </summary>
public class GetSolarTermsInfo : MonoBehaviour
{
    public static GetSolarTermsInfo Instance;
    public Dictionary<string, SolarTermsInfo> myDictionary = new Dictionary<string, SolarTermsInfo>();
    void Awake()
    {          
        if (Instance == null) { Instance = this; }
        myDictionary = CSVFileSolarTerms.OpenCSV("24SolarTerms.csv");
    }
}

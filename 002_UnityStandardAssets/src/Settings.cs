using UnityEngine;

/// <summary>
/// 设置页面
/// </summary>
public class Settings : MonoBehaviour
{
    public static Settings Instance;

    public int SettingPageIndex;
    public GameObject[] SettingPages;
    public GameObject VIPMark;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SetVIP();
    }

    /// <summary>
    /// Shows only the settings page at that index.
    /// </summary>
    public void SetSettingUI(int index)
    {
        SettingPageIndex = index;
        for (int i = 0; i < SettingPages.Length; i++)
        {
            SettingPages[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// Shows the VIP mark when the stored user type is VIP.
    /// </summary>
    public void SetVIP()
    {
        VIPMark.SetActive(NewCryptoPrefs.GetString("UserType", "") == "VIPUser");
    }
}

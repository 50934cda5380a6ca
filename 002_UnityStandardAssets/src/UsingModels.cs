using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared models and the events that refresh the sky and its layers.
/// </summary>
public class UsingModels : MonoBehaviour
{
    public static UsingModels Instance;

    public GameObject StarNameUIInHuaweiAR;
    public GameObject StarInHuaweiAR;

    public delegate void SetAllStarPositionDelegate();
    /// <summary>
    /// Raised when the GPS fix or the time changes.
    /// </summary>
    public SetAllStarPositionDelegate SetAllStarPosition;

    public delegate void SettingVisivleDelegate(bool b);
    public SettingVisivleDelegate SettingLineVisivle;
    public SettingVisivleDelegate SettingConstellationVisivle;

    public static bool LineVisible = true;
    public static bool ConstellationVisible = true;

    public List<StarScaleFromCameraField> BackgroundStarScaleFromCameraField = new List<StarScaleFromCameraField>();

    /// <summary>
    /// 月相模型
    /// </summary>
    public GameObject[] MoonPhaseModels;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows only the moon-phase model of that type.
    /// </summary>
    public void SetMoonPhaseType(int type)
    {
        for (int i = 0; i < MoonPhaseModels.Length; i++)
        {
            MoonPhaseModels[i].SetActive(i == type);
        }
    }

    /// <summary>
    /// 设置连线显示
    /// </summary>
    public void SetLineVisible(bool b)
    {
        LineVisible = b;
        SettingLineVisivle?.Invoke(b);
    }

    /// <summary>
    /// 设置星座显示
    /// </summary>
    public void SetConstellationVisible(bool b)
    {
        ConstellationVisible = b;
        SettingConstellationVisivle?.Invoke(b);
    }

    /// <summary>
    /// Scales every background star, as the camera field changes.
    /// </summary>
    public void SetBackgroundStarScale(float scale)
    {
        for (int i = 0; i < BackgroundStarScaleFromCameraField.Count; i++)
        {
            BackgroundStarScaleFromCameraField[i].SetScale(scale);
        }
    }
}

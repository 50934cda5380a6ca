/*
 * Shows a confirmation panel and records which object and method to notify. On confirmation it
 * hides the panel and sends that message to the object. If the toggle is checked, it first stores
 * a PlayerPrefs flag, and IsShowAlert then returns false so callers can skip the panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class AlertDirection : MonoBehaviour
{
    public GameObject AlertDirectionUI;
    public Toggle ToggleNeverShow;

    private GameObject callback;
    private string Method;

    public static bool IsShowAlert() {
        return PlayerPrefs.GetInt("NeverShowAlertDirection", 0) == 0;
    }

    #region 单例模式
    public static AlertDirection Instance;

    void Start()
    {
        Instance = this;
    }
    #endregion

    public void ShowAlertUI(GameObject callback, string Method) 
    {
        ShowHideFreeExperienceHint(true);
        this.callback = callback;
        this.Method = Method;
    }

    public void ToDirection() 
    {
        if (ToggleNeverShow.isOn) { 
            PlayerPrefs.SetInt("NeverShowAlertDirection", 1);
        }

        ShowHideFreeExperienceHint(false);
        // Needs an earlier ShowAlertUI call, which sets callback and Method.
        callback.SendMessage(Method);
    }

    /// <summary>
    /// 隐藏或显示 FreeExperienceHint 页面
    /// </summary>
    public void ShowHideFreeExperienceHint(bool b)
    {
        AlertDirectionUI.SetActive(b);
    }

}

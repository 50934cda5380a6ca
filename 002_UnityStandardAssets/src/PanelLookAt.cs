using UnityEngine;

/// <summary>
/// The AR look-at panel: its hints, its model switch and its way back to the main view.
/// </summary>
public class PanelLookAt : MonoBehaviour
{
    public GameObject[] Hints;

    bool modelState = true;

    public bool GetModelState()
    {
        return modelState;
    }

    /// <summary>
    /// Shows only the hint at that index.
    /// </summary>
    public void SetHintSate(int index)
    {
        for (int i = 0; i < Hints.Length; i++)
        {
            Hints[i].SetActive(i == index);
        }
    }

    /// <summary>
    /// 切换模型类型
    /// </summary>
    public void ChangeModelState()
    {
        modelState = !modelState;
        if (HuaweiARControl.Instance != null && HuaweiARControl.Instance.CurrentARDiscovery != null)
        {
            HuaweiARControl.Instance.CurrentARDiscovery.ChangeModelType(modelState);
        }
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    public void RetuenToMain()
    {
        if (HuaweiARControl.Instance != null)
        {
            HuaweiARControl.Instance.PauseAR();
        }
        MainActivity.Instance.SetViewState(MainActivity.ViewState.Main);
    }
}

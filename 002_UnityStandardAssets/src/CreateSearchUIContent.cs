/*
 * Exposes the last-awakened instance statically; its back button returns the app to the main view.
 */
using UnityEngine;

/// <summary>
/// 搜索页面
/// </summary>
public class CreateSearchUIContent : MonoBehaviour
{
    public static CreateSearchUIContent Instance;

    void Awake()
    {
        Instance = this;
    }

    public void BackButtonClick()
    {
        MainActivity.Instance.SetViewState(MainActivity.ViewState.Main);
    }
}

/*
 * Listens each frame for Escape, which Unity reports for the Android back button, and acts on the
 * app's current view state: look-at, search and photo views go back, settings first step back a
 * page, and Main and Gyro ignore it.
 */
using UnityEngine;

public class MonitorAndroidBackButton : MonoBehaviour
{ 
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (MainActivity.Instance.currentViewState)
            {
                // Main and Gyro take no action on back.
                case MainActivity.ViewState.Main:
                    break;
                case MainActivity.ViewState.Gyro:
                    break;
                case MainActivity.ViewState.LookAt:
                    MainActivity.Instance.MyPanelLookAt.RetuenToMain();
                    break;
                case MainActivity.ViewState.Search:
                    CreateSearchUIContent.Instance.BackButtonClick();
                    break;
                case MainActivity.ViewState.Photo:
                    MainActivity.Instance.SetViewState(MainActivity.ViewState.Main);
                    break;
                case MainActivity.ViewState.Set:
                    // From a settings sub-page (index above 0) back returns to page 0 first; only
                    // from page 0 does it leave to Main.
                    if (Settings.Instance.SettingPageIndex > 0)
                    {
                        Settings.Instance.SetSettingUI(0);
                    }
                    else
                    {
                        MainActivity.Instance.SetViewState(MainActivity.ViewState.Main);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}

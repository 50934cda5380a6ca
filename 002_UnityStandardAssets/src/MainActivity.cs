using UnityEngine;

/// <summary>
/// The app's main controller: the current view and the objects the other scripts reach through it.
/// </summary>
public class MainActivity : MonoBehaviour
{
    public static MainActivity Instance;

    public enum ViewState
    {
        Main,
        Gyro,
        LookAt,
        Search,
        Photo,
        Set
    }

    public ViewState currentViewState;

    /// <summary>
    /// One panel per view state, in the order of ViewState.
    /// </summary>
    public GameObject[] ViewPanels;

    public PanelLookAt MyPanelLookAt;
    public BasicStar SelectBasicStar;
    public RectTransform AnimatorUI;
    public Canvas MyCanvas;
    public IOSIAPController MyIOSIAPController;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Stores the view state and shows only its panel.
    /// </summary>
    public void SetViewState(ViewState state)
    {
        currentViewState = state;
        for (int i = 0; i < ViewPanels.Length; i++)
        {
            ViewPanels[i].SetActive(i == (int)state);
        }
    }

    /// <summary>
    /// 打开购买面板
    /// </summary>
    public void ShowPanelPurchase()
    {
        MyIOSIAPController.ShowPayUI();
    }
}

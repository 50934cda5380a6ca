/*
 * Controls the Huawei AR session and the single model placed in it, shared through the static
 * Instance and the static isUpdateAR, isCreatModel and isShowTrackedPlane flags. StartAR
 * initialises the session on its first call and on later calls only resumes the current model.
 * PauseAR hides the camera and the model, and StopAR ends the session and removes the model.
 * CreatARModel builds the selected model at an anchor and then blocks further placement until the
 * next stop. Update restarts the session whenever the screen orientation changes while AR runs.
 */
using UnityEngine;
using HuaweiARUnitySDK;

public class HuaweiARControl : MonoBehaviour
{
    public static HuaweiARControl Instance;

    /// <summary>
    /// ARSession
    /// </summary>
    public HuaweiARSession MyHuaweiARSession;
    public GameObject GameObjectARCamera;

    [HideInInspector]
    public ARDiscovery CurrentARDiscovery;

    /// <summary>
    /// Set once a model exists; placement code checks it so only one model is created per session.
    /// </summary>
    public static bool isCreatModel = false;

    /// <summary>
    /// True from the first StartAR until StopAR; it decides whether StartAR initialises the session
    /// or only resumes it.
    /// </summary>
    public static bool isUpdateAR = false;

    /// <summary>
    /// 是否显示跟踪 - 平面扫描网格
    /// </summary>
    public static bool isShowTrackedPlane = false;

    public Camera CameraHuaweiAR;

    ScreenOrientation currentScreenOrientation;
    void Awake()
    {
        // The first instance to wake is kept; later ones leave Instance unchanged.
        if (Instance == null) { Instance = this; }
    }

    /// <summary>
    /// 开始AR
    /// </summary>
    public void StartAR()
    {
        if (!isUpdateAR)
        {
            isUpdateAR = true;
            MyHuaweiARSession.Init(); 
            isCreatModel = false;
            isShowTrackedPlane = true;

            // Stored so Update can detect an orientation change.
            currentScreenOrientation = Screen.orientation;
        }
        else
        {
            // A destroyed model compares equal to null under Unity's overloaded ==, so a model
            // removed by StopAR is skipped here.
            if (CurrentARDiscovery != null)
            {
                CurrentARDiscovery.StartAR();
            }
        }
        GameObjectARCamera.SetActive(true);

    }

    /// <summary>
    /// 暂停AR
    /// </summary>
    public void PauseAR()
    {
        GameObjectARCamera.SetActive(false);
        if (CurrentARDiscovery != null)
        {
            CurrentARDiscovery.PauseAR();
        }
    }

    /// <summary>
    /// 停止AR
    /// </summary>
    public void StopAR()
    {
        isUpdateAR = false;
        MyHuaweiARSession.StopAR();
        GameObjectARCamera.SetActive(false);
        isCreatModel = false;

        if (CurrentARDiscovery != null)
        {
            CurrentARDiscovery.ClearUp();
        }
        isShowTrackedPlane = true;
    }

    public void CreatARModel(ARAnchor anchor)
    {
        if (!isCreatModel)
        {
            // The prefab path is the selected star's model name, loaded from Resources, and the
            // model spawns at the anchor's pose.
            GameObject go = Instantiate(Resources.Load<GameObject>(MainActivity.Instance.SelectBasicStar.GetARModelName()), anchor.GetPose().position, anchor.GetPose().rotation);
            CurrentARDiscovery = go.GetComponent<ARDiscovery>();
            CurrentARDiscovery.Initialize(anchor);
            isCreatModel = true;

            MainActivity.Instance.MyPanelLookAt.SetHintSate(0);
        }
    }

    public void CreatARModel(ARPlane plan)
    {
        if (!isCreatModel)
        {
            switch (MainActivity.Instance.SelectBasicStar.GetStarType())
            {
                // Star type 3 gets hint state 2 and no model; every other type anchors its model
                // at the plane's centre pose.
                case 3://地球
                    MainActivity.Instance.MyPanelLookAt.SetHintSate(2);
                    break;
                default:
                    ARAnchor anchor = plan.CreateAnchor(plan.GetCenterPose());
                    CreatARModel(anchor);
                    break;
            }
        }
    }

    /// <summary>
    /// 显示名字
    /// </summary>
    public void ShowStarsNameUI()
    {
        if (CurrentARDiscovery != null)
        {
            CurrentARDiscovery.ShowStarsNameUI();
        }
    }
    /// <summary>
    /// 隐藏名字
    /// </summary>
    public void HideStarNameUI()
    {
        if (CurrentARDiscovery != null)
        {
            CurrentARDiscovery.HideStarNameUI();
        }
    }

    /// <summary>
    /// 改变平面扫描网格显示  
    /// </summary>
    public void ChangeGridVisible()
    {
        isShowTrackedPlane = !isShowTrackedPlane;
    }

    private void Update()
    {
 
        if(isUpdateAR)
        {
            if (currentScreenOrientation != Screen.orientation)
            {
                currentScreenOrientation = Screen.orientation;
                // StopAR clears isUpdateAR, so the following StartAR runs the full initialisation
                // again; the placed model is removed and has to be placed again.
                StopAR();
                StartAR();
            }
        }
       
    }
}

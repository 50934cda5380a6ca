/*
 * Shows and hides the purchase panel by moving its anchored position to (0,0) or (0,10000). A
 * loading mask stays up until the price text is filled. A completed purchase stores the VIP user
 * type, calls Settings.SetVIP, logs a statistics event, refreshes the VIP objects and hides the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class IOSIAPController : MonoBehaviour {

    public Transform TransformIAPPanel;

    public Text textPrice;
    /// <summary>
    /// 检测价格线程是否返回
    /// </summary>
    private bool CheckPriceDown;

    public GameObject LoadingMask;

    public GameObject BackGroundMask;

    private void Start() {
        HidePayUI();

        UpdateState();
    }

    private void Update() {

        // Checked every frame while a price check is pending. The first frame with non-empty price
        // text hides the mask and clears the flag, so this runs once per ShowPayUI.
        if (CheckPriceDown && !string.IsNullOrEmpty(textPrice.text)) {
            LoadingMask.SetActive(false);
            CheckPriceDown = false;
        }
    }

    /// <summary>
    /// 显示支付面板
    /// </summary>
    public void ShowPayUI() {
        BTool.MoveUIAnchored(TransformIAPPanel, new Vector2(0, 0));
        LoadingMask.SetActive(true);
        CheckPriceDown = true;
    }

    /// <summary>
    /// 隐藏支付面板
    /// </summary>
    public void HidePayUI() {
        BTool.MoveUIAnchored(TransformIAPPanel, new Vector2(0, 10000));
        LoadingMask.SetActive(false);
        CheckPriceDown = false;
    }

    /// <summary>
    /// 显示遮罩
    /// </summary>
    public void ShowBackGroundMask() {
        BackGroundMask.SetActive(true);
    }

    /// <summary>
    /// 内购成功
    /// </summary>
    public void PurchaseComplete() {
        NewCryptoPrefs.SetString("UserType", "VIPUser");
        Settings.Instance.SetVIP();
        UmengControl.Event("purchasedown_ios");//付费统计
        UpdateState();
        HidePayUI();
    }

    public GameObject[] VIPGameObject1;
    public GameObject[] VIPGameObject2;

    /// <summary>
    /// 更新状态
    /// </summary>
    private void UpdateState() {
        // Sets the same states on every call without reading the stored user type: group 1 off,
        // group 2 on.
        for (int i = 0; i < VIPGameObject1.Length; i++) {
            VIPGameObject1[i].SetActive(false);
        }
        for (int i = 0; i < VIPGameObject2.Length; i++) {
            VIPGameObject2[i].SetActive(true);
        }
    }

    /// <summary>
    /// Returns false only for NotReachable; carrier data, local network and any other value return
    /// true.
    /// </summary>
    public static bool IsNetwork() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            return false;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
            //3G
            return true;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
            //WiFi
            return true;
        }
        return true;
    }
}

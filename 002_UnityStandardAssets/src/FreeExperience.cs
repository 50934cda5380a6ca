/*
 * Runs a quota of three free uses per day for a gated feature, shown through one hint panel with a
 * text layout and an image layout. The count is kept in NewCryptoPrefs under "FreeCount", and the
 * next reset date is kept in PlayerPrefs. Start sets the static Instance and resets the count once
 * the stored date has passed. An alert stores a callback GameObject and a method name. A later
 * button press, either a free use or a finished rewarded video, invokes that method through
 * SendMessage or opens the purchase panel instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 免费体验
/// </summary>
public class FreeExperience : MonoBehaviour {
    /// <summary>
    /// 免费使用提示面板
    /// </summary>
    public GameObject FreeExperienceHint;
    /// <summary>
    /// 文本提示板block
    /// </summary>
    public GameObject PanelTypeText;

    /// <summary>
    /// 图像提示面板block
    /// </summary>
    public GameObject PanelTypeImage;

    /// <summary>
    /// Set by AlertText or by the rewarded AlertImage overload, and used when a free use or an ad
    /// finish fires. SendMessage calls Method on every MonoBehaviour attached to that object.
    /// </summary>
    private GameObject callback;
    private string Method;

    /// <summary>
    /// 标题
    /// </summary>
    public Text CommonTextTitle;

    /// <summary>
    /// 免费使用按钮gameobject
    /// </summary>
    public GameObject TypeTextButtonFree;
    /// <summary>
    /// 用广告解锁按钮gameobject
    /// </summary>
    public Button TypeTextButtonAD;
    /// <summary>
    /// 文本描述
    /// </summary>
    public Text TypeTextDescript;

    private int _freeCount;

    /// <summary>
    /// Reading this property spends one use: it returns the stored count and writes count + 1.
    /// Example: a stored 2 returns 2 and leaves 3.
    /// </summary>
    public int FreeCountConsume {
        get {
            _freeCount = NewCryptoPrefs.GetInt("FreeCount", 0);
            NewCryptoPrefs.SetInt("FreeCount", _freeCount + 1);
            return _freeCount;
        }
    }
    /// <summary>
    /// Reads the same key without spending a use; a missing key reads as 0.
    /// </summary>
    public int FreeCount {
        get {
            return NewCryptoPrefs.GetInt("FreeCount", 0);
        }
    }

    /// <summary>
    /// 图片
    /// </summary>
    public RawImage TypeImageRawImage;
    /// <summary>
    /// 图片文本描述
    /// </summary>
    public Text TypeImageTextDescript;
    /// <summary>
    /// 升级VIP按钮
    /// </summary>
    public Button TypeImageButtonPurchase;
    /// <summary>
    /// 广告解锁按钮
    /// </summary>
    public Button TypeImageButtonAD;


    /// <summary>
    /// Assigned in Start, so it is null until this component has started.
    /// </summary>
    public static FreeExperience Instance;

    /// <summary>
    /// 下次更新时间
    /// </summary>
    public DateTime DateTimeNextUpdate;

    void Start() {
        Instance = this;
        UpdatFreeExperience();
    }

    /// <summary>
    /// 更新免费体验时间
    /// </summary>
    public void UpdatFreeExperience() {
        // The defaults give 1970-01-01, so on the first run the comparison below is positive and
        // the count is reset.
        int nextyear = PlayerPrefs.GetInt("NextYear", 1970);
        int nextmouth = PlayerPrefs.GetInt("NextMouth", 1);
        int nextday = PlayerPrefs.GetInt("NextDay", 1);
        DateTimeNextUpdate = new DateTime(nextyear, nextmouth, nextday);
        int c = DateTime.Compare(DateTime.Now, DateTimeNextUpdate);
        if (c > 0) {
            NewCryptoPrefs.SetInt("FreeCount", 0);
            // Only the date parts are stored, so the next reset comes once the clock passes
            // midnight at the start of tomorrow, not 24 hours from now.
            DateTime tomorrow = DateTime.Now.AddDays(1);
            PlayerPrefs.SetInt("NextYear", tomorrow.Year);
            PlayerPrefs.SetInt("NextMouth", tomorrow.Month);
            PlayerPrefs.SetInt("NextDay", tomorrow.Day);
            Debug.Log(DateTimeNextUpdate);
        }
    }

    private string eventname;

    /// <summary>
    /// 文本提示
    /// </summary>
    public void AlertText(GameObject callback, string Method, string evname) {
        eventname = evname;
        ShowHideFreeExperienceHint(true);
        PanelTypeImage.SetActive(false);
        PanelTypeText.SetActive(true);
        this.callback = callback;
        this.Method = Method;

        // Remaining uses out of 3. Example: a stored 1 gives 2 remaining. A stored 4 gives -1,
        // which is clamped to 0, and the free button is swapped for the ad button.
        int count = 3 - FreeCount;

        if (count <= 0) {
            count = 0;
            CommonTextTitle.text = "今天的免费机会已用完！";
            TypeTextButtonFree.gameObject.SetActive(false);
            TypeTextButtonAD.gameObject.SetActive(true);
        }
        else {
            CommonTextTitle.text = "仅剩" + count + "次免费查看机会";
            TypeTextButtonFree.gameObject.SetActive(true);
            TypeTextButtonAD.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 免费使用3次 会自动增加使用次数
    /// </summary>
    public void FreeExperienceOnce() {
        ShowHideFreeExperienceHint(false);
        // FreeCountConsume returns the count before incrementing it. Stored values 0, 1 and 2
        // pass, and the third pass leaves 3; any later call opens the purchase panel instead.
        if (FreeCountConsume < 3) {
            callback.SendMessage(Method);
        }
        else {
            MainActivity.Instance.ShowPanelPurchase();
        }
    }

    /// <summary>
    /// text用广告解锁
    /// </summary>
    public void AlertTextAddAD() {
        // If no video is loaded, the panel stays open and a 2-second message is shown instead.
        if (OceanengineAD.isRewardVideoReady) {
            ShowHideFreeExperienceHint(false);
            OceanengineAD.Instance.ShowRewardedVideo(this.gameObject, "AlertTextShowAdFinish");
        }
        else {
            DialogAlert.Show("AlertText", MainActivity.Instance.MyCanvas.transform, "广告还未填充，请稍后再试！", 2f);
        }
    }

    /// <summary>
    /// text广告完成
    /// </summary>
    public void AlertTextShowAdFinish() {
        // Resetting to 0 makes the call below pass and leaves the stored count at 1, so an ad
        // grants this use plus two more free ones.
        NewCryptoPrefs.SetInt("FreeCount", 0);
        FreeExperienceOnce();
    }


    /// <summary>
    /// 图片提示
    /// <param name="evname">事件名</param>
    /// </summary>
    public void AlertImage(Texture tex, string title, string con, GameObject callback, string method, string evname) {
        eventname = evname;
        AlertImage(tex, title, con, callback, method, true);
    }

    /// <summary>
    /// 图片提示
    /// </summary>
    public void AlertImage(Texture tex, string title, string con) {
        AlertImage(tex, title, con, null, "", false);
    }
    /// <summary>
    /// Only the rewarded path stores callback and Method; the plain overload keeps the previous
    /// ones. Without an ad, the AD button is hidden and the purchase button sits at x 0; with one,
    /// the purchase button moves to x -188.
    /// </summary>
    public void AlertImage(Texture tex, string title, string con, GameObject callback, string method, bool rewardedvideo) {
        ShowHideFreeExperienceHint(true);
        PanelTypeImage.SetActive(true);
        PanelTypeText.SetActive(false);
        CommonTextTitle.text = title;

        TypeImageRawImage.texture = tex;
        TypeImageTextDescript.text = con;

        if (rewardedvideo) {
            this.callback = callback;
            this.Method = method;
            TypeImageButtonPurchase.GetComponent<RectTransform>().anchoredPosition = new Vector2(-188.0f, -312);
        }
        else {
            TypeImageButtonPurchase.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -312);
        }

        TypeImageButtonAD.gameObject.SetActive(rewardedvideo);
    }


    /// <summary>
    ///图片提示用广告解锁
    /// </summary>
    public void AlertImageAddAD() {
        if (OceanengineAD.isRewardVideoReady) {
            ShowHideFreeExperienceHint(false);
            OceanengineAD.Instance.ShowRewardedVideo(this.gameObject, "AlertImageShowAdFinish");
        }
        else {
            DialogAlert.Show("AlertText", MainActivity.Instance.MyCanvas.transform, "广告还未填充，请稍后再试！", 2f);
        }
    }

    /// <summary>
    /// 图片广告完成
    /// </summary>
    public void AlertImageShowAdFinish() {
        // Unlike the text path, this leaves the free count untouched.
        callback.SendMessage(Method);
    }

    /// <summary>
    /// 跳转购买VIP
    /// </summary>
    public void ToPurchase() {
        UmengControl.Event("inpayui", eventname);
        ShowHideFreeExperienceHint(false);
        MainActivity.Instance.ShowPanelPurchase();
    }


    /// <summary>
    /// 显示隐藏免费提示板
    /// </summary>
    public void ShowHideFreeExperienceHint(bool b) {
        ShowHideFreeExperienceHint(b, "");
    }
    public GameObject GameObjectFillingAD1;
    public GameObject GameObjectFillingAD2;
    /// <summary>
    /// 显示隐藏免费提示板
    /// </summary>
    /// <param name="b">true 显示 false 隐藏</param>
    /// <param name="eventname">事件名称，用于友盟统计</param>
    public void ShowHideFreeExperienceHint(bool b, string eventname) {
        this.eventname = eventname;
        FreeExperienceHint.SetActive(b);
        // InAlert keeps CheckADFill looping; clearing it on hide lets the coroutine end at its
        // next check.
        InAlert = b;
        if (b) {
            if (OceanengineAD.isRewardVideoReady) {
                GameObjectFillingAD1.SetActive(false);
                GameObjectFillingAD2.SetActive(false);
            }
            else {
                // The coroutine begins with a one-second wait, so resetting timeAD right after
                // starting it still takes effect before its first increment.
                StartCoroutine("CheckADFill");
                timeAD = 0;
                GameObjectFillingAD1.SetActive(true);
                GameObjectFillingAD2.SetActive(true);
            }
        }
        else {
            GameObjectFillingAD1.SetActive(false);
            GameObjectFillingAD2.SetActive(false);
        }
    }


    /// <summary>
    /// 当前是否打开提示框
    /// </summary>
    private bool InAlert;
    /// <summary>
    /// 定时器
    /// </summary>
    private int timeAD;

    /// <summary>
    /// 检测广告加载
    /// </summary>
    private IEnumerator CheckADFill() {
        // Polls readiness once a second; when the ad is ready, it hides both filler objects and
        // stops. After every 5 failed polls, it requests a new rewarded ad and restarts the count,
        // e.g. a reload after poll 5 and again after poll 10.
        while (InAlert) {
            yield return new WaitForSeconds(1f);
            if (OceanengineAD.isRewardVideoReady) {

                GameObjectFillingAD1.SetActive(false);
                GameObjectFillingAD2.SetActive(false);
                break;
            }

            timeAD++;
            if (timeAD >= 5) {
                OceanengineAD.Instance.LoadRewardAd();
                timeAD = 0;
            }
        }
    }
}

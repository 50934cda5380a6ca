/*
 * Checks the rules the job tests rest on: CSV parsing on the Android platform, the moon-age wrap
 * and the rise/set fallback, the daily free-view reset and ad unlock, VIP persistence and the
 * network check, the back key in every view, AR engine install and availability outcomes, AR
 * restart on rotation, and label overlap hiding. Each test sets platform, prefs, device answers or
 * dates before Scene.Build, then advances frames and reads state, objects or the captured log.
 */
using System;
using System.Linq;
using HuaweiARUnitySDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void AndroidStarTableParsesQuotesEscapesAndSkipsBadRows()
    {
        Application.platform = RuntimePlatform.Android;
        // The rows cover a byte-order mark before the first row, a # header ending in CRLF, a
        // non-numeric RA, a blank line, a quoted name holding a comma, a run of quotes, a
        // backslash-t escape and a repeated Sirius.
        string name = StreamingAssets("stars.csv", "\uFEFFSirius,101.287,-16.716,8.6,-1.46\n#name,RA,Dec,Dip,Vmag\r\nBad,x,1,1,1\n\n"
            + "\"Al, Nair\",332.058,-46.961,101,1.74\nAl\"\"\"Nair\",1,2,3,4\nTab\\tStar,1,2,3,4\nSirius,1,1,1,1\n");
        var stars = CSVFile.OpenCSVDictionary(name);
        // The expected keys show the BOM stripped, the quotes removed, the quote run reduced to
        // one quote and the escape turned into a real tab. Bad and the second Sirius add no key.
        Assert.Equal(new[] { "Sirius", "Al, Nair", "Al\"Nair", "Tab\tStar" }, stars.Keys);
        // An RA of 101.287 shows that the first Sirius row is kept.
        Assert.Equal(101.287, stars["Sirius"].RA);
        // Exactly two log lines must begin with Error:.
        Assert.Equal(2, log.ToString().Split('\n').Count(l => l.StartsWith("Error:")));
        // A missing file gives an empty dictionary.
        Assert.Empty(CSVFile.OpenCSVDictionary("missing.csv"));
    }

    [Fact]
    public void AndroidConstellationTableSkipsShortRows()
    {
        Application.platform = RuntimePlatform.Android;
        var constellations = CSVFileCons.OpenCSV(StreamingAssets("cons.csv", "#idcn,descript\n猎户座,\"Orion, the hunter\"\nshort\n"));
        // A quoted description keeps its comma, and the one-field row is dropped with an Error:
        // line.
        Assert.Equal("Orion, the hunter", Assert.Single(constellations).Value.descript);
        Assert.Contains("Error:", log.ToString());
    }

    [Fact]
    public void MoonAgeThirtyWrapsToNewMoon()
    {
        DateTime time = new DateTime(2024, 4, 8, 12, 0, 0, DateTimeKind.Utc);
        while (Convert.ToInt16((float)SunCalcNet.MoonCalc.GetMoonIllumination(time).Phase / 0.0338638f) != 30) time = time.AddMinutes(5);
        UtcTimeInMoonPhase.UtcTimeMoonPhase = time;
        Scene.Build();
        Frames(1);
        // Age 30 is still printed as 30, while the phase label wraps to new moon.
        Assert.Equal("月龄:30天", Get<Text>("TextMoonTime").text);
        Assert.Equal("新月", Get<Text>("TextMoonPhase").text);
    }

    [Fact]
    public void MoonRiseAndSetFallBackToTheNeighbouringDay()
    {
        const float lat = 30.52f, lng = 114.31f;
        Scene.Build();
        ARXZ.MoonPhase view = Get<ARXZ.MoonPhase>("MoonPhaseView");
        DateTime day = new DateTime(2024, 4, 1, 0, 0, 0, DateTimeKind.Utc);
        while (SunCalcNet.MoonCalc.GetMoonPhase(day, lat, lng).Rise.HasValue) day = day.AddDays(1);
        Assert.Equal(SunCalcNet.MoonCalc.GetMoonPhase(day.AddDays(-1), lat, lng).Rise, view.GetMoonRise(day, lat, lng));
        Assert.Contains("AlwaysUp", log.ToString());
        while (SunCalcNet.MoonCalc.GetMoonPhase(day, lat, lng).Set.HasValue) day = day.AddDays(1);
        Assert.Equal(SunCalcNet.MoonCalc.GetMoonPhase(day.AddDays(1), lat, lng).Set, view.GetMoonSet(day, lat, lng));
        Assert.Contains("AlwaysDown", log.ToString());
    }

    [Fact]
    public void FreeViewsResetOnANewDayOnly()
    {
        // Three views used and a next-reset date of yesterday, under the keys as spelled including
        // NextMouth, make the reset due at Build.
        NewCryptoPrefs.SetInt("FreeCount", 3);
        DateTime yesterday = DateTime.Now.AddDays(-1);
        PlayerPrefs.SetInt("NextYear", yesterday.Year);
        PlayerPrefs.SetInt("NextMouth", yesterday.Month);
        PlayerPrefs.SetInt("NextDay", yesterday.Day);
        Scene.Build();
        Frames(1);
        // The reset zeroes the count and moves the stored next day to tomorrow.
        Assert.Equal(0, FreeExperience.Instance.FreeCount);
        Assert.Equal(DateTime.Now.AddDays(1).Day, PlayerPrefs.GetInt("NextDay"));
        NewCryptoPrefs.SetInt("FreeCount", 3);
        // With the next reset now in the future, updating again keeps the count of 3.
        FreeExperience.Instance.UpdatFreeExperience();
        Assert.Equal(3, FreeExperience.Instance.FreeCount);
    }

    /// <summary>
    /// Marks three views used with the next reset tomorrow, so Build does not clear them.
    /// </summary>
    static void UsedUpToday()
    {
        NewCryptoPrefs.SetInt("FreeCount", 3);
        DateTime tomorrow = DateTime.Now.AddDays(1);
        PlayerPrefs.SetInt("NextYear", tomorrow.Year);
        PlayerPrefs.SetInt("NextMouth", tomorrow.Month);
        PlayerPrefs.SetInt("NextDay", tomorrow.Day);
    }

    [Fact]
    public void UsedUpViewOpensThePurchaseInsteadOfTheFeature()
    {
        UsedUpToday();
        Scene.Build();
        Frames(1);
        MainActivity.Instance.SetViewState(MainActivity.ViewState.Photo);
        FreeExperience.Instance.AlertText(Find("Search"), "BackButtonClick", "photo");
        // Spending a view after the used-up alert does not run the target's BackButtonClick. The
        // view stays Photo, and the purchase panel is moved to y 0.
        FreeExperience.Instance.FreeExperienceOnce();
        Assert.Equal(MainActivity.ViewState.Photo, MainActivity.Instance.currentViewState);
        Assert.Equal(0f, Find("PanelIAP").transform.localPosition.y);
    }

    [Fact]
    public void AFilledAdUnlocksTheFeature()
    {
        UsedUpToday();
        Scene.Build();
        Frames(1);
        MainActivity.Instance.SetViewState(MainActivity.ViewState.Photo);
        FreeExperience.Instance.AlertText(Find("Search"), "BackButtonClick", "photo");
        // With a video ready, the text alert's ad runs the target: Photo returns to Main,
        // FreeCount reads 1, the hint hides and the ready flag is cleared.
        OceanengineAD.isRewardVideoReady = true;
        FreeExperience.Instance.AlertTextAddAD();
        Assert.Equal(MainActivity.ViewState.Main, MainActivity.Instance.currentViewState);
        Assert.Equal(1, FreeExperience.Instance.FreeCount);
        Assert.False(FreeExperience.Instance.FreeExperienceHint.activeSelf);
        Assert.False(OceanengineAD.isRewardVideoReady);
        MainActivity.Instance.SetViewState(MainActivity.ViewState.Photo);
        // The image alert follows the same rule: its ad does nothing while no video is ready and
        // runs the target once one is.
        FreeExperience.Instance.AlertImage(null, "Saturn", "Watch an ad", Find("Search"), "BackButtonClick", "saturn");
        Assert.True(FreeExperience.Instance.TypeImageButtonAD.gameObject.activeSelf);
        FreeExperience.Instance.AlertImageAddAD();
        Assert.Equal(MainActivity.ViewState.Photo, MainActivity.Instance.currentViewState);
        OceanengineAD.isRewardVideoReady = true;
        FreeExperience.Instance.AlertImageAddAD();
        Assert.Equal(MainActivity.ViewState.Main, MainActivity.Instance.currentViewState);
    }

    [Fact]
    public void VipSurvivesARestartAndTheNetworkIsChecked()
    {
        Scene.Build();
        Frames(1);
        Get<IOSIAPController>("IAP").PurchaseComplete();
        // Host.Reset clears the scene but not the prefs, which only the constructor deletes, so
        // the rebuilt scene reads VIP back from storage.
        Host.Reset();
        Scene.Build();
        Frames(1);
        Assert.True(Find("VIPMark").activeSelf);
        Application.internetReachability = NetworkReachability.NotReachable;
        // IsNetwork is false when the network is unreachable and true on a carrier connection.
        Assert.False(IOSIAPController.IsNetwork());
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Assert.True(IOSIAPController.IsNetwork());
    }

    [Fact]
    public void BackKeyInEveryView()
    {
        Scene.Build();
        Frames(1);
        foreach (MainActivity.ViewState state in Enum.GetValues(typeof(MainActivity.ViewState)))
        {
            MainActivity.Instance.SetViewState(state);
            // Settings page 1 is opened in every view before Escape. Main, Gyro and Set keep their
            // state, and every other view returns to Main.
            Settings.Instance.SetSettingUI(1);
            Host.Key(KeyCode.Escape);
            Frames(1);
            MainActivity.ViewState expected = state == MainActivity.ViewState.Main || state == MainActivity.ViewState.Gyro || state == MainActivity.ViewState.Set ? state : MainActivity.ViewState.Main;
            Assert.Equal(expected, MainActivity.Instance.currentViewState);
        }
        // The settings page must be back at 0 after the loop, and one more Escape must reach Main.
        Assert.Equal(0, Settings.Instance.SettingPageIndex);
        Host.Key(KeyCode.Escape);
        Frames(1);
        Assert.Equal(MainActivity.ViewState.Main, MainActivity.Instance.currentViewState);
    }

    [Fact]
    public void InstallRequestedThenInstalledWhenTheAppComesBack()
    {
        // An engine that is too old, with an install request as the answer, leaves the flag false
        // at first.
        ARDevice.Availability = ARAvailability.SUPPORTED_APK_TOO_OLD;
        ARDevice.InstallAnswer = ARInstallStatus.INSTALL_REQUESTED;
        Scene.Build();
        Frames(2);
        Assert.False(CheckDeviceSupportHuaweiAR.isDeviceSupportHuaweiAREngine);
        Host.Pause(true);
        // Answering INSTALLED while paused changes nothing until resume. Resume sets the flag but
        // creates no AR root.
        ARDevice.InstallAnswer = ARInstallStatus.INSTALLED;
        Assert.False(CheckDeviceSupportHuaweiAR.isDeviceSupportHuaweiAREngine);
        Host.Pause(false);
        Assert.True(CheckDeviceSupportHuaweiAR.isDeviceSupportHuaweiAREngine);
        Assert.Null(Find("HUAWEIAR(Clone)"));
    }

    [Fact]
    public void StillCheckingPollsUntilAnswered()
    {
        // While availability reads UNKNOWN_CHECKING the check keeps polling without creating the
        // root; once the engine is installed, two frames are enough.
        ARDevice.Availability = ARAvailability.UNKNOWN_CHECKING;
        Scene.Build();
        Frames(4);
        Assert.Null(Find("HUAWEIAR(Clone)"));
        ARDevice.Availability = ARAvailability.SUPPORTED_INSTALLED;
        Frames(2);
        Assert.NotNull(Find("HUAWEIAR(Clone)"));
    }

    /// <summary>
    /// Each row pairs an availability with the exception the install answer carries, if any, and
    /// the message it must log. The unsupported device row checks no message.
    /// </summary>
    [Theory]
    [InlineData(ARAvailability.UNSUPPORTED_DEVICE_NOT_CAPABLE, null, null)]
    [InlineData(ARAvailability.SUPPORTED_NOT_INSTALLED, typeof(ARUnavailableConnectServerTimeOutException), "Network is not available")]
    [InlineData(ARAvailability.SUPPORTED_NOT_INSTALLED, typeof(ARUnavailableDeviceNotCompatibleException), "This Device does not support AR")]
    [InlineData(ARAvailability.SUPPORTED_NOT_INSTALLED, typeof(ARUnavailableEmuiNotCompatibleException), "This EMUI does not support AR")]
    [InlineData(ARAvailability.SUPPORTED_NOT_INSTALLED, typeof(ARUnavailableUserDeclinedInstallationException), "User decline installation")]
    public void UnsupportedOrFailedLeavesTheFlagFalse(ARAvailability availability, Type exception, string message)
    {
        ARDevice.Availability = availability;
        // The exception is built with its parameterless constructor and handed over as the install
        // answer.
        if (exception != null) ARDevice.InstallAnswer = Activator.CreateInstance(exception);
        Scene.Build();
        Frames(2);
        Assert.False(CheckDeviceSupportHuaweiAR.isDeviceSupportHuaweiAREngine);
        Assert.Null(Find("HUAWEIAR(Clone)"));
        if (message != null) Assert.Contains(message, log.ToString());
    }

    [Fact]
    public void OrientationChangeRestartsArAndEarthShowsHintTwo()
    {
        PlaceModel();
        // Rotating after placement destroys the model and the labels and sets isUpdateAR.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Frames(1);
        Assert.Null(Find("Orion(Clone)"));
        Assert.Null(Find("StarNameUI(Clone)"));
        Assert.True(HuaweiARControl.isUpdateAR);
        ARPlane plane = ARDevice.DetectPlane(new Vector3(1, 0, 3), Vector2.one);
        // Star type 3 shows Hint2 and creates no model, leaving isCreatModel false.
        MainActivity.Instance.SelectBasicStar.StarType = 3;
        HuaweiARControl.Instance.CreatARModel(plane);
        Assert.True(Find("Hint2").activeSelf);
        Assert.False(HuaweiARControl.isCreatModel);
        // Type 1 places the model at the new plane's position (1, 0, 3).
        MainActivity.Instance.SelectBasicStar.StarType = 1;
        HuaweiARControl.Instance.CreatARModel(plane);
        Assert.Equal("(1.00, 0.00, 3.00)", Find("Orion(Clone)").transform.position.ToString());
    }

    [Fact]
    public void OverlappedLabelHidesWhileANearerOneOverlapsIt()
    {
        PlaceModel();
        Frames(1);
        GameObject[] labels = Host.Objects.Where(g => g.name == "StarNameUI(Clone)").ToArray();
        // The labels are in the creation order seen in Job12.
        GameObject betelgeuse = labels[0], bellatrix = labels[1], mintaka = labels[2];
        Collider2D Collider(GameObject label) => label.GetComponent<Collider2D>();
        // Bellatrix overlaps both neighbours, and Betelgeuse overlaps Bellatrix. Only Bellatrix
        // hides.
        bellatrix.SendMessage("OnTriggerEnter2D", Collider(betelgeuse));
        bellatrix.SendMessage("OnTriggerEnter2D", Collider(mintaka));
        betelgeuse.SendMessage("OnTriggerEnter2D", Collider(bellatrix));
        Assert.False(bellatrix.GetComponent<Text>().enabled);
        Assert.True(betelgeuse.GetComponent<Text>().enabled);
        // Bellatrix's text comes back only after the last of its two overlaps has exited.
        bellatrix.SendMessage("OnTriggerExit2D", Collider(betelgeuse));
        Assert.False(bellatrix.GetComponent<Text>().enabled);
        bellatrix.SendMessage("OnTriggerExit2D", Collider(mintaka));
        Assert.True(bellatrix.GetComponent<Text>().enabled);
    }
}

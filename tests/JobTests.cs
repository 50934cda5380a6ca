/*
 * Drives each user-facing feature through the built scene, one fact per job: sharing through the
 * Android bridge, loading the star, constellation and solar-term tables, the moon-phase and sky
 * views, AR placement and tracking, free-view and purchase flows, the back key, orientation
 * events, layer settings, encrypted prefs and the water shader. Each test starts from the state
 * SceneTest resets. It sets time, GPS, device answers or orientation before or between calls to
 * Frames, then checks names, transforms, texts, prefs or the captured console log.
 */
using System;
using System.IO;
using System.Linq;
using ARXZ;
using Fancy;
using HuaweiARUnitySDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the scene as the program builds it.
/// </summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// AndroidJavaClass.Calls records one string per bridge call: this class prefix, the method
    /// name, then the arguments in brackets.
    /// </summary>
    const string Bridge = "com.jalrovio.androidutils.HandyShareAndroidUtils.";

    [Fact]
    public void Job01_RegistersOnFirstUseThenSharesAnImage()
    {
        // The first share on a fresh HandyShare must register the app before sharing. The base
        // constructor clears the instance, so every test gets a first share.
        HandyShare.Instance.ShareImage(HandyShare.ShareTo.WeChatTimeline, "sky.png", "text");
        HandyShare.Instance.ShareImage(HandyShare.ShareTo.WeChatSession, "moon.png", "text");
        // The expected calls show that WeChatTimeline is sent as 1 and WeChatSession as 0.
        // registerApp appears once, ahead of both shares.
        Assert.Equal(new[] { Bridge + "registerApp(0, YOUR_WECHAT_APP_ID)", Bridge + "shareImage(1, sky.png)", Bridge + "shareImage(0, moon.png)" }, AndroidJavaClass.Calls);
    }

    [Fact]
    public void Job02_SharesWebContent()
    {
        HandyShare.Instance.ShareWebContent(HandyShare.ShareTo.WeChatTimeline, "Title", "Text", "https://example.com", "thumb.png");
        // Only the last call is checked: the arguments pass through in order, and the timeline
        // again maps to 1.
        Assert.Equal(Bridge + "shareWebContent(1, Title, Text, https://example.com, thumb.png)", AndroidJavaClass.Calls.Last());
    }

    [Fact]
    public void Job03_LoadsTheStarTable()
    {
        // Build runs before the StreamingAssets helper below repoints
        // Application.streamingAssetsPath, so the scene's own tables are not looked up in the temp
        // folder.
        Scene.Build();
        Star sirius = GetConstellationElementStarsInfo.Instance.myDictionary["Sirius"];
        Assert.Equal(8, GetConstellationElementStarsInfo.Instance.myDictionary.Count);
        Assert.Equal(101.287, sirius.RA);
        Assert.Equal(-1.46f, sirius.Vmag);
        // A # header, an empty line and a line of only spaces around one data row must yield
        // exactly one entry.
        Assert.Single(CSVFile.OpenCSVDictionary(StreamingAssets("stars.csv", "#name,RA,Dec,Dip,Vmag\n\nSirius,101.287,-16.716,8.6,-1.46\n \n")));
    }

    [Fact]
    public void Job04_LoadsTheConstellationTable()
    {
        Scene.Build();
        Assert.Equal(5, GetConstellationInfo.Instance.myDictionary.Count);
        Assert.StartsWith("Orion", GetConstellationInfo.Instance.myDictionary["猎户座"].descript);
        // The same rule holds for this table: the # header and the blank line are skipped, leaving
        // one row.
        Assert.Single(CSVFileCons.OpenCSV(StreamingAssets("cons.csv", "#idcn,descript\n\n猎户座,Orion\n")));
    }

    [Fact]
    public void Job05_LoadsTheSolarTermTable()
    {
        Scene.Build();
        Assert.Equal(5, GetSolarTermsInfo.Instance.myDictionary.Count);
        Assert.Equal("吃饺子", GetSolarTermsInfo.Instance.myDictionary["冬至"].custom);
        Assert.Single(CSVFileSolarTerms.OpenCSV(StreamingAssets("terms.csv", "#idcn,descript,custom\n\n冬至,270,吃饺子\n")));
    }

    [Fact]
    public void Job06_MoonPhaseViewShowsTheFullMoon()
    {
        // Time and place are fixed before Build, so the view computes from them during its first
        // two frames.
        UtcTimeInMoonPhase.UtcTimeMoonPhase = new DateTime(2024, 4, 23, 23, 49, 0, DateTimeKind.Utc);
        Host.Location(30.52f, 114.31f);
        Scene.Build();
        Frames(2);
        Assert.Equal("满月", Get<Text>("TextMoonPhase").text);
        Assert.Equal("月龄:15天", Get<Text>("TextMoonTime").text);
        // Illumination is printed as a whole percent, and near full moon it may round to 99 or
        // 100, so both are accepted.
        Assert.Matches("^受照面积：(99|100)%$", Get<Text>("TextMoonFraction").text);
        Assert.Matches("^月出:\\d\\d:\\d\\d.*月落:\\d\\d:\\d\\d", Get<Text>("TextMoonRiseSet").text);
        // The mask and the sun are compared through Vector3.ToString, which matches them to the
        // two decimals it prints.
        Assert.Equal(Find("Sun").transform.eulerAngles.ToString(), Find("MoonMask").transform.eulerAngles.ToString());
        // ChangeMoonPaseType swaps the active display: type 1 turns on and type 0 turns off.
        Find("MoonPhaseView").GetComponent<MoonPhase>().ChangeMoonPaseType();
        Assert.True(Find("MoonPhaseType1").activeSelf);
        Assert.False(Find("MoonPhaseType0").activeSelf);
    }

    [Fact]
    public void Job07_SkyFollowsTheGpsFix()
    {
        Scene.Build();
        Frames(2);
        // The first frames run at the reset GPS fix of 0, 0. The ecliptic pose is recorded there
        // to compare after the move.
        Vector3 before = Find("EclipticPoint").transform.localEulerAngles;
        Host.Location(30.52f, 114.31f);
        Frames(1);
        // The expected roll is the moon's parallactic angle in degrees, wrapped into 0 to 360
        // because Unity reports euler angles in that range. For example, -30 degrees is expected
        // as 330.
        double roll = SunCalcNet.MoonCalc.GetMoonPosition(UtcTimeInApp.UtcTime, 30.52f, 114.31f).ParallacticAngle * 180 / Math.PI;
        Assert.Equal((roll + 360) % 360, Find("SkyMoon").transform.localEulerAngles.z, 1);
        Assert.NotEqual(before.ToString(), Find("EclipticPoint").transform.localEulerAngles.ToString());
        // The lit sphere takes the sun's world yaw, while its own local roll stays at 0.
        Assert.Equal(Find("Sun").transform.eulerAngles.y, Find("SkyMoonLit").transform.eulerAngles.y, 2);
        Assert.Equal(0f, Find("SkyMoonLit").transform.localEulerAngles.z, 2);
    }

    [Fact]
    public void Job08_MyTestLogsTheMoon()
    {
        Scene.Build();
        // One frame is enough for the logging script to print azimuth, fraction and rise lines
        // into the log captured by the base class.
        Frames(1);
        Assert.Contains("Azimuth:", log.ToString());
        Assert.Contains("Fraction:", log.ToString());
        Assert.Contains("Rise:", log.ToString());
    }

    [Fact]
    public void Job09_InstalledEngineCreatesTheArRoot()
    {
        Scene.Build();
        // With the device as ARDevice.Reset leaves it, two frames let the support check finish,
        // set the flag and instantiate the AR root.
        Frames(2);
        Assert.True(CheckDeviceSupportHuaweiAR.isDeviceSupportHuaweiAREngine);
        Assert.NotNull(Find("HUAWEIAR(Clone)"));
    }

    [Fact]
    public void Job10_TapPlacesTheModelOnAnAnchorThatFollowsTracking()
    {
        PlaceModel();
        GameObject model = Find("Orion(Clone)");
        // PlaceModel detects a plane at (0, -1, 2) and taps the screen, so the model lands on that
        // point.
        Assert.Equal("(0.00, -1.00, 2.00)", model.transform.position.ToString());
        Assert.True(Find("PlaneGrid").activeSelf);
        Assert.True(Find("Hint0").activeSelf);
        HuaweiARControl.Instance.ChangeGridVisible();
        Frames(1);
        Assert.False(Find("PlaneGrid").activeSelf);
        ARDevice.State = ARTrackable.TrackingState.PAUSED;
        Frames(1);
        // Paused tracking hides the model's mesh object but keeps the model.
        Assert.False(model.GetComponent<ARDiscovery>().m_MeshRenderer.activeSelf);
        ARDevice.State = ARTrackable.TrackingState.STOPPED;
        Frames(1);
        // Stopped tracking destroys the model and the tracked plane. The test uses == because
        // Unity's overloaded equality reports a destroyed object as null, while the C# reference
        // itself is still set.
        Assert.True(model == null);
        Assert.Null(Find("TrackedPlane(Clone)"));
    }

    [Fact]
    public void Job11_PlanetSwitchesToTheSolarSystem()
    {
        PlaceModel(Scene.PlanetModel);
        Assert.True(Find("MarsGlobe").activeSelf);
        // ChangeModelState hides the planet globe and activates a SolarSystem instance in its
        // place.
        MainActivity.Instance.MyPanelLookAt.ChangeModelState();
        Assert.False(Find("MarsGlobe").activeSelf);
        Assert.True(Find("SolarSystem(Clone)").activeSelf);
    }

    [Fact]
    public void Job12_LabelsFadeByDistanceAndFollowTheModel()
    {
        PlaceModel();
        Frames(1);
        // Labels are read in creation order, which the next two assertions depend on.
        Text[] labels = Host.Objects.Where(g => g.name == "StarNameUI(Clone)").Select(g => g.GetComponent<Text>()).ToArray();
        Assert.Equal(new[] { "Betelgeuse", "Bellatrix", "Mintaka", "Rigel" }, labels.Select(t => t.text));
        // Each label's alpha is graded, not just on or off: Betelgeuse stays opaque and Rigel
        // drops to a quarter.
        Assert.Equal(new[] { 1f, 0.5f, 0.75f, 0.25f }, labels.Select(t => t.color.a));
        HuaweiARControl.Instance.HideStarNameUI();
        Assert.All(labels, t => Assert.False(t.gameObject.activeSelf));
        // Hiding only deactivates the labels; stopping AR then destroys them, which is checked
        // through Unity's null equality.
        HuaweiARControl.Instance.StopAR();
        Frames(1);
        Assert.All(labels, t => Assert.True(t == null));
    }

    [Fact]
    public void Job13_ThreeFreeViewsThenTheAdToast()
    {
        Scene.Build();
        Frames(1);
        FreeExperience free = FreeExperience.Instance;
        for (int i = 0; i < 3; i++)
        {
            // Each pass opens the alert and expects 3 - i remaining views (3, 2, then 1), then
            // spends one view.
            free.AlertText(MainActivity.Instance.gameObject, "ShowPanelPurchase", "lookat");
            Assert.Equal("仅剩" + (3 - i) + "次免费查看机会", free.CommonTextTitle.text);
            free.FreeExperienceOnce();
        }
        // With three views spent, the alert switches to the used-up title and shows the ad button.
        free.AlertText(MainActivity.Instance.gameObject, "ShowPanelPurchase", "lookat");
        Assert.Equal("今天的免费机会已用完！", free.CommonTextTitle.text);
        Assert.True(free.TypeTextButtonAD.gameObject.activeSelf);
        // No reward video is ready, because the base constructor clears the flag, so a toast is
        // spawned instead of the ad.
        free.AlertTextAddAD();
        Assert.Equal("广告还未填充，请稍后再试！", Get<Text>("AlertText(Clone)").text);
        // 21 frames of 0.1 s give 2.1 s of game time, by which point the toast must be gone.
        Frames(21);
        Assert.Null(Find("AlertText(Clone)"));
    }

    [Fact]
    public void Job14_DirectionAlertNeverShownAgain()
    {
        Scene.Build();
        Frames(1);
        // The alert is given a target object and method name to call when the user goes on. Here
        // the target is ShowPanelPurchase, whose loading mask is checked last.
        AlertDirection.Instance.ShowAlertUI(MainActivity.Instance.gameObject, "ShowPanelPurchase");
        Assert.True(Find("AlertDirectionUI").activeSelf);
        // Ticking never-show before ToDirection stores the choice, so IsShowAlert reports false
        // afterwards.
        AlertDirection.Instance.ToggleNeverShow.isOn = true;
        AlertDirection.Instance.ToDirection();
        Assert.False(Find("AlertDirectionUI").activeSelf);
        Assert.False(AlertDirection.IsShowAlert());
        Assert.True(Find("LoadingMask").activeSelf);
    }

    [Fact]
    public void Job15_PurchasePanelAndVip()
    {
        Scene.Build();
        Frames(1);
        // The purchase panel is shown by moving it to the origin, and its loading mask waits for a
        // price.
        MainActivity.Instance.ShowPanelPurchase();
        Assert.Equal("(0.00, 0.00, 0.00)", Find("PanelIAP").transform.localPosition.ToString());
        Frames(1);
        Assert.True(Find("LoadingMask").activeSelf);
        // Writing a price into TextPrice is what lets the mask hide on the next frame.
        Get<Text>("TextPrice").text = "¥18.00";
        Frames(1);
        Assert.False(Find("LoadingMask").activeSelf);
        Assert.False(Find("VIPMark").activeSelf);
        // A completed purchase shows the VIP mark, stores VIPUser under UserType in the encrypted
        // prefs and parks the panel off screen at y 10000.
        Get<IOSIAPController>("IAP").PurchaseComplete();
        Assert.True(Find("VIPMark").activeSelf);
        Assert.Equal("VIPUser", NewCryptoPrefs.GetString("UserType", ""));
        Assert.Equal(10000f, Find("PanelIAP").transform.localPosition.y);
    }

    [Fact]
    public void Job16_BackKeyLeavesTheLookAtView()
    {
        PlaceModel();
        // PlaceModel leaves AR running. LookAt is set explicitly so that the back key is tested
        // from that view.
        MainActivity.Instance.SetViewState(MainActivity.ViewState.LookAt);
        Host.Key(KeyCode.Escape);
        Frames(1);
        Assert.Equal(MainActivity.ViewState.Main, MainActivity.Instance.currentViewState);
        Assert.True(Find("ViewMain").activeSelf);
        Assert.False(Find("ARCamera").activeSelf);
    }

    [Fact]
    public void Job17_OrientationEvents()
    {
        string seen = "";
        // The handler is attached before Build so the first event is caught. The base constructor
        // nulls the event, so handlers from earlier tests do not add to seen.
        DisplayGeometry.UpdateDiaplayGeometry += so => seen += so + " ";
        Scene.Build();
        Frames(1);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Two frames after the change, the second event reports LandscapeLeft. Each event appends
        // its orientation and a space.
        Frames(2);
        Assert.Equal("Portrait LandscapeLeft ", seen);
    }

    [Fact]
    public void Job18_LayersFollowTheirSettings()
    {
        Scene.Build();
        Frames(1);
        // Lines and constellations are separate switches: turning lines off leaves constellations
        // on.
        UsingModels.Instance.SetLineVisible(false);
        Assert.False(Find("Lines").activeSelf);
        Assert.True(Find("Constellations").activeSelf);
        UsingModels.Instance.SetConstellationVisible(false);
        Assert.False(Find("Constellations").activeSelf);
    }

    [Fact]
    public void Job19_BackgroundStarsScaleWithTheZoom()
    {
        Scene.Build();
        Frames(1);
        UsingModels.Instance.SetBackgroundStarScale(0.5f);
        // The same zoom is applied twice, and BackgroundStar3 must end at 1.5 on each axis.
        UsingModels.Instance.SetBackgroundStarScale(0.5f);
        Assert.Equal("(1.50, 1.50, 1.50)", Find("BackgroundStar3").transform.localScale.ToString());
    }

    [Fact]
    public void Job20_SolarSystemSpins()
    {
        Scene.Build();
        // Ten frames of 0.1 s make one second of game time, after which the yaw is expected at 30
        // degrees to two decimals.
        Frames(10);
        Assert.Equal(30f, Find("SolarSystemSpin").transform.eulerAngles.y, 2);
    }

    [Fact]
    public void Job21_CustomStructureRoundTripsThroughEncryptedPrefs()
    {
        Scene.Build();
        Frames(1);
        // The scene's own round trip logs the decoded user, while prefs.json must hold neither the
        // key name nor the age in plain text.
        Assert.Contains("user name: 哈哈哈", log.ToString());
        Assert.Contains("user Age: 122", log.ToString());
        string stored = File.ReadAllText(Path.Combine(Application.persistentDataPath, "prefs.json"));
        Assert.DoesNotContain("user.Name", stored);
        Assert.DoesNotContain("122", stored);
        // Note is saved as null and must come back as an empty string, not null.
        PlayerPrefsExtend.Save("record", new Record { Id = 7 });
        Record record = PlayerPrefsExtend.GetValue<Record>("record");
        Assert.Equal(7, record.Id);
        Assert.Equal("", record.Note);
    }

    [Fact]
    public void Job22_WaterKeywordsAndLightDirection()
    {
        Scene.Build();
        Frames(1);
        // While the water is active, the ON keyword is set and OFF is cleared, and the material's
        // light direction equals the light's forward vector.
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Vector4 dir = Get<UnityStandardAssets.Water.WaterBase>("Water").sharedMaterial.GetVector("_WorldLightDir");
        Assert.Equal(((Vector4)Find("Light").transform.forward).ToString(), dir.ToString());
        // Deactivating the water swaps the two keywords.
        Find("Water").SetActive(false);
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
    }
}

/// <summary>
/// A plain type for the prefs round trip: a long Id, and a string Note that is saved as null.
/// </summary>
public class Record
{
    public long Id;
    public string Note;
}

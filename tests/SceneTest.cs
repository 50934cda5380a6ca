/*
 * Base class for the scene tests, run one at a time because the state it resets is static. The
 * constructor puts the engine, AR device, paths, prefs and static flags back to known values and
 * sends console output into log; Dispose restores the console. The helpers write temporary
 * streaming assets, step frames of 0.1 s, find objects by name and run a standard AR placement.
 */
using System;
using System.IO;
using System.Linq;
using Fancy;
using HuaweiARUnitySDK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, device and prefs, with the log captured.
/// </summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// The console writer at load time, kept so that Dispose can restore it after each test.
    /// </summary>
    static readonly TextWriter stdout = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Host.Reset();
        ARDevice.Reset();
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Prefs and files go to a temp folder named per process.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "scene-tests-" + Environment.ProcessId);
        PlayerPrefs.DeleteAll();
        // Static flags outlive a scene, so each one is put back here. Otherwise one test's AR,
        // layer, ad, GPS or event state would carry into the next.
        HuaweiARControl.isUpdateAR = HuaweiARControl.isCreatModel = HuaweiARControl.isShowTrackedPlane = false;
        UsingModels.LineVisible = UsingModels.ConstellationVisible = true;
        CheckDeviceSupportHuaweiAR.isDeviceSupportHuaweiAREngine = false;
        OceanengineAD.isRewardVideoReady = false;
        GetGPS.latitude = GetGPS.longitude = 0;
        DisplayGeometry.UpdateDiaplayGeometry = null;
        // Clears HandyShare's private static instance so that the next share registers the app
        // again.
        typeof(HandyShare).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // The redirect comes last, so all output from the test lands in log.
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
    }

    protected static string StreamingAssets(string name, string text)
    {
        // Repoints streaming assets at a temp folder for the rest of the test and returns only the
        // file name, which loaders resolve against that path.
        Application.streamingAssetsPath = Path.Combine(Path.GetTempPath(), "scene-tests-assets-" + Environment.ProcessId);
        Directory.CreateDirectory(Application.streamingAssetsPath);
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, name), text);
        return name;
    }

    protected static void Frames(int count)
    {
        // Each frame advances 0.1 s of game time.
        for (int i = 0; i < count; i++) Host.Frame(0.1f);
    }

    protected static GameObject Find(string name)
    {
        // Returns the first object with the name, or null if there is none.
        return Host.Objects.FirstOrDefault(g => g.name == name);
    }

    protected static T Get<T>(string name) where T : Component
    {
        // Throws NullReferenceException if no object has the name.
        return Find(name).GetComponent<T>();
    }

    /// <summary>
    /// The scene after its first frames, AR started on a plane and the selected star placed by a tap.
    /// </summary>
    protected static void PlaceModel(string modelPath = Scene.ConstellationModel)
    {
        Scene.Build();
        Frames(2);
        // The model is chosen before StartAR. One frame detects the plane at (0, -1, 2), then a
        // tap at 540, 960 and three frames place the model and its labels.
        MainActivity.Instance.SelectBasicStar.ARModelName = modelPath;
        HuaweiARControl.Instance.StartAR();
        ARDevice.DetectPlane(new Vector3(0, -1, 2), Vector2.one);
        Frames(1);
        Host.Touch(540, 960);
        Frames(3);
    }
}

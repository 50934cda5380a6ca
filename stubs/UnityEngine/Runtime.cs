// Stand-in for Unity's runtime services: time, screen, input, application paths, WWW,
// PlayerPrefs, the log and Resources. The host sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Holds the static device state that the host fills in: time, screen, per-frame touches and
    /// keys, location, application paths, PlayerPrefs kept as JSON, and Resources looked up in a
    /// dictionary.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        /// <summary>
        /// Settable in this stub; in Unity, Screen.width and Screen.height are read-only and report
        /// the real display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public enum KeyCode { Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    /// <summary>
    /// Runs once started and given a fix by the host.
    /// </summary>
    public class LocationService
    {
        bool started, hasFix;
        public LocationInfo lastData { get; private set; }
        public LocationServiceStatus status { get { return !started ? LocationServiceStatus.Stopped : hasFix ? LocationServiceStatus.Running : LocationServiceStatus.Initializing; } }
        public void Start() { started = true; }
        internal void Fix(float latitude, float longitude)
        {
            hasFix = true;
            lastData = new LocationInfo { latitude = latitude, longitude = longitude };
        }
    }

    /// <summary>
    /// Touches and key presses last one frame.
    /// </summary>
    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static LocationService location { get; private set; } = new LocationService();
        internal static void Reset()
        {
            touches.Clear();
            keys.Clear();
            location = new LocationService();
        }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Settable in this stub so the host can choose the device; Unity's Application exposes
        /// these as read-only.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Under $XDG_CONFIG_HOME (default ~/.config), as Unity's Linux player keeps it.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(
            string.IsNullOrEmpty(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"))
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config")
                : Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"),
            "unity3d", "DefaultCompany", "App");
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>
    /// Reads the file that the url or path names, at once.
    /// </summary>
    public class WWW
    {
        public WWW(string url)
        {
            try { text = Encoding.UTF8.GetString(File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url)); }
            catch (Exception e) { error = e.Message; text = ""; }
        }
        /// <summary>
        /// Always true in this stub, whereas Unity's WWW loads in the background and reports false
        /// until the load finishes.
        /// </summary>
        public bool isDone { get { return true; } }
        public string text { get; private set; }
        public string error { get; private set; }
    }

    /// <summary>
    /// Kept in a file under persistentDataPath, so a restart keeps them.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static string file;

        static Store Prefs
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "prefs.json");
                if (path != file)
                {
                    file = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return store;
            }
        }
        /// <summary>
        /// Each set, and also DeleteAll, writes the file at once in this stub, whereas Unity keeps
        /// changes in memory until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set<T>(Dictionary<string, T> into, string key, T value)
        {
            Prefs.Ints.Remove(key);
            Prefs.Floats.Remove(key);
            Prefs.Strings.Remove(key);
            into[key] = value;
            Save();
        }
        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(store));
        }

        public static int GetInt(string key, int defaultValue = 0) { return Prefs.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Prefs.Strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(Prefs.Ints, key, value); }
        public static void SetFloat(string key, float value) { Set(Prefs.Floats, key, value); }
        public static void SetString(string key, string value) { Set(Prefs.Strings, key, value); }
        public static bool HasKey(string key) { return Prefs.Ints.ContainsKey(key) || Prefs.Floats.ContainsKey(key) || Prefs.Strings.ContainsKey(key); }
        public static void DeleteAll()
        {
            Prefs.Ints.Clear();
            Prefs.Floats.Clear();
            Prefs.Strings.Clear();
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>
        /// Finds only assets that the host has put in the dictionary, where Unity loads from the
        /// build's Resources folders.
        /// </summary>
        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }
}

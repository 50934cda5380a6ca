/*
 * Drives the app from text commands in place of a running engine. Main strips comments, splits
 * each stdin line into words, echoes them and hands them to Run, so a failing line is reported and
 * the loop goes on. Run handles device and host settings without touching the scene. Any other
 * command first builds the scene once and then acts on it. Click and Convert reach scripts through
 * reflection, and Show and Format print object state. The loaded flag and the last detected plane
 * are shared across lines.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Fancy;
using HuaweiARUnitySDK;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: reads one command a line from stdin (# after a space starts a comment),
/// turns it into the host's input, and prints the log and what the app shows. Host settings given
/// before the first scene command apply before the scene loads.
/// </summary>
public static class Program
{
    static bool loaded;
    static ARPlane lastPlane;

    /// <summary>
    /// Only the store and the ad SDK call these, when a purchase or a video completes.
    /// </summary>
    static readonly string[] ServiceCallbacks = { "PurchaseComplete", "AlertTextShowAdFinish", "AlertImageShowAdFinish" };

    public static void Main()
    {
        // Invariant culture makes float.Parse and the printed vectors use '.' as the decimal mark
        // on any machine, so "0.5" parses the same everywhere.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Prints the argument each time DisplayGeometry.UpdateDiaplayGeometry is raised.
        DisplayGeometry.UpdateDiaplayGeometry += so => Console.WriteLine("UpdateDiaplayGeometry: " + so);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // First drops a # that starts the line or follows whitespace, together with the rest
            // of the line. It then takes either a quoted run, without its quotes and possibly
            // empty or holding spaces, or a run of non-spaces. For example, click Main "a b" # x
            // gives click, Main, a b. A # inside a word, as in Name#2, is kept for Find.
            string[] words = Regex.Matches(Regex.Replace(line, "(^|\\s)#.*", ""), "\"([^\"]*)\"|(\\S+)")
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
            // Blank and comment-only lines are skipped without an echo.
            if (words.Length == 0) continue;
            Console.WriteLine("> " + string.Join(" ", words));
            try
            {
                Run(words[0], words.Skip(1).ToArray());
            }
            catch (Exception e)
            {
                // Missing arguments, bad numbers and unknown names all land here. The inner
                // exception's message is shown when there is one, otherwise the exception's own.
                Console.WriteLine("cannot run '" + words[0] + "': " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// The first switch holds settings that return before the scene is built, so they can come
    /// first in a script. Every other command falls through to the one-time build and the second
    /// switch.
    /// </summary>
    static void Run(string command, string[] a)
    {
        switch (command)
        {
            case "platform": Application.platform = Enum.Parse<RuntimePlatform>(a[0]); return;
            case "orientation": Screen.orientation = Enum.Parse<ScreenOrientation>(a[0]); return;
            case "gps": Host.Location(float.Parse(a[0]), float.Parse(a[1])); return;
            case "tracking": ARDevice.State = Enum.Parse<ARTrackable.TrackingState>(a[0]); return;
            // The plane is kept so that a later ARPlane argument in click can refer to it.
            case "plane": lastPlane = ARDevice.DetectPlane(new Vector3(float.Parse(a[0]), float.Parse(a[1]), float.Parse(a[2])), Vector2.one); return;
            case "arengine":
                // Availability is set before the optional second word is checked, so it stays
                // changed even if that word fails.
                ARDevice.Availability = Enum.Parse<ARAvailability>(a[0]);
                if (a.Length > 1)
                {
                    // The second word is either an ARInstallStatus name or the W in an exception
                    // type named HuaweiARUnitySDK.ARUnavailableWException, made from the SDK
                    // assembly. GetType is called with throwOnError true, so an unknown W throws
                    // and the line is reported.
                    ARDevice.InstallAnswer = Enum.TryParse(a[1], out ARInstallStatus status) ? status
                        : Activator.CreateInstance(typeof(ARDevice).Assembly.GetType("HuaweiARUnitySDK.ARUnavailable" + a[1] + "Exception", true));
                }
                return;
            case "time":
                // AssumeUniversal with AdjustToUniversal reads a time without a zone as UTC and
                // converts one with an offset: +02:00 is moved back two hours. The sky clock and
                // the moon-phase clock get the same value.
                UtcTimeInApp.UtcTime = UtcTimeInMoonPhase.UtcTimeMoonPhase = DateTime.Parse(a[0], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                // Before the scene exists, UsingModels.Instance is null, so the sky is only
                // refreshed once it is built.
                if (UsingModels.Instance != null) UsingModels.Instance.SetAllStarPosition?.Invoke();
                return;
        }
        // Only the first scene command builds the scene; later settings act on the live one.
        if (!loaded)
        {
            loaded = true;
            Scene.Build();
        }
        switch (command)
        {
            case "frame":
                // frame N calls Host.Frame(0.1f) N times, with 1 as the default; frame 0 runs
                // none.
                for (int i = a.Length > 0 ? int.Parse(a[0]) : 1; i > 0; i--) Host.Frame(0.1f);
                break;
            case "tap": Host.Touch(float.Parse(a[0]), float.Parse(a[1])); break;
            case "key": Host.Key(Enum.Parse<KeyCode>(a[0])); break;
            case "pause": Host.Pause(true); break;
            case "resume": Host.Pause(false); break;
            case "star": MainActivity.Instance.SelectBasicStar = new BasicStar { ARModelName = a[0], StarType = int.Parse(a[1]) }; break;
            // Takes the object name, which may be Name#N, then the method or field name, then its
            // arguments.
            case "click": Click(Find(a[0]), a[1], a.Skip(2).ToArray()); break;
            case "share-image": HandyShare.Instance.ShareImage(Enum.Parse<HandyShare.ShareTo>(a[0]), a[1], a[2]); break;
            case "share-web": HandyShare.Instance.ShareWebContent(Enum.Parse<HandyShare.ShareTo>(a[0]), a[1], a[2], a[3], a[4]); break;
            case "show":
                if (a.Length > 0)
                {
                    Show(Find(a[0]));
                    break;
                }
                // Without a name, lists every enabled Text on an active object, with its alpha,
                // then the enabled global shader keywords.
                foreach (GameObject go in Host.Objects.Where(g => g.activeInHierarchy))
                {
                    Text text = go.GetComponent<Text>();
                    if (text != null && text.enabled) Console.WriteLine("  " + go.name + ": " + text.text + " (alpha " + text.color.a + ")");
                }
                Console.WriteLine("  shader keywords: " + string.Join(", ", Shader.enabledGlobalKeywords));
                break;
            default: Console.WriteLine("unknown command: " + command); break;
        }
    }

    /// <summary>
    /// An object by name; Name#N is the Nth of that name.
    /// </summary>
    static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        // Name#2 skips the first match and takes the second. A plain name, or #1, takes the first
        // in Host.Objects order, inactive objects included.
        GameObject found = Host.Objects.Where(g => g.name == parts[0]).Skip(parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0).FirstOrDefault();
        if (found == null) throw new ArgumentException("no object " + name);
        return found;
    }

    /// <summary>
    /// Calls the method of that name on the object's scripts or the object, its args converted to the parameter
    /// types; an ARPlane arg is the plane detected last. With no such method, a public field of that
    /// name is set, as a UI control sets its value.
    /// </summary>
    static void Click(GameObject go, string method, string[] args)
    {
        // Refused by name before any lookup, even when the object has such a method.
        if (ServiceCallbacks.Contains(method))
        {
            Console.WriteLine(method + " is the store's or the ad's callback: no control calls it");
            return;
        }
        // Components come first, in their order, then the GameObject itself; the first class with
        // a fitting method wins.
        foreach (object c in go.GetComponents<Component>().Append<object>(go))
        {
            // Walks from the concrete type up through its bases, stopping at Component or
            // UnityEngine.Object. A subclass's method is found before a base one of the same name.
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(UnityEngine.Object); t = t.BaseType)
            {
                // Private methods count too; only the name and the argument count are matched
                // here.
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == method && x.GetParameters().Length == args.Length))
                {
                    object[] values;
                    try
                    {
                        // If any argument will not convert, for example Find finds no object, the
                        // next overload or class is tried.
                        values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    try
                    {
                        m.Invoke(c, values);
                    }
                    catch (TargetInvocationException e)
                    {
                        // An exception thrown inside the called method is logged and the call
                        // still counts as done, so no field is set after it.
                        Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                    }
                    return;
                }
            }
        }
        // A control such as a Toggle has no method: clicking it sets its public field.
        Component control = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetField(method) != null);
        if (control != null && args.Length == 1)
        {
            FieldInfo field = control.GetType().GetField(method);
            field.SetValue(control, Convert(args[0], field.FieldType));
            return;
        }
        Console.WriteLine("no method " + method + " taking those args on " + go.name);
    }

    /// <summary>
    /// The order matters. Strings are returned first, so "null" stays literal text for a string
    /// parameter. ARPlane ignores the text and yields the last detected plane, which may still be
    /// null.
    /// </summary>
    static object Convert(string value, Type type)
    {
        if (type == typeof(string)) return value;
        if (value == "null" && !type.IsValueType) return null;
        if (type.IsEnum) return Enum.Parse(type, value);
        if (type == typeof(ARPlane)) return lastPlane;
        if (type == typeof(GameObject)) return Find(value);
        if (typeof(Component).IsAssignableFrom(type)) return Find(value).GetComponent(type);
        // Other types go through ChangeType with the invariant culture, so "0.5" becomes a float
        // and "true" a bool.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Active state, position, eulerAngles, scale and the public fields of the object's components.
    /// </summary>
    static void Show(GameObject go)
    {
        // Position and eulerAngles are world values; scale is local.
        Console.WriteLine("  " + go.name + ": active " + go.activeSelf + ", position " + go.transform.position + ", eulerAngles " + go.transform.eulerAngles + ", scale " + go.transform.localScale);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // Only public fields, instance and static, are listed, not properties.
            string fields = string.Join(", ", c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public).Select(f => f.Name + " " + Format(f.GetValue(c))));
            Console.WriteLine("    " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : "") + ": " + fields);
        }
    }

    static string Format(object value)
    {
        // Unity's overloaded == makes a destroyed object print as null. GameObjects and components
        // print by name.
        if (value is UnityEngine.Object o) return o == null ? "null" : o is GameObject || o is Component ? o.name : o.ToString();
        // Strings are handled before IEnumerable, which they also implement, so they are not
        // printed letter by letter.
        if (value is string s) return "\"" + s + "\"";
        if (value is IDictionary d) return d.Count + " {" + string.Join(", ", d.Keys.Cast<object>()) + "}";
        // Elements go back through Format, so an int array {1, 2} prints as [1, 2] and nested
        // objects by name.
        if (value is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
        return value == null ? "null" : value.ToString();
    }
}

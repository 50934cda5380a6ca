// Stand-in for the analytics SDK (a service, not rebuilt): each event is written to the log.
using UnityEngine;

public static class UmengControl
{
    public static void Event(string id) { Debug.Log("UmengControl.Event " + id); }
    public static void Event(string id, string label) { Debug.Log("UmengControl.Event " + id + " " + label); }
}

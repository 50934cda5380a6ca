// Stand-in for the ad SDK (an ad service, not rebuilt): no ad ever fills here. Only a test's own
// assignment of isRewardVideoReady makes a video play.
using UnityEngine;

public class OceanengineAD
{
    public static bool isRewardVideoReady;
    public static readonly OceanengineAD Instance = new OceanengineAD();

    /// <summary>
    /// Plays the video at once; when it ends, method is sent to callback.
    /// </summary>
    public void ShowRewardedVideo(GameObject callback, string method)
    {
        if (!isRewardVideoReady) return;
        isRewardVideoReady = false;
        callback.SendMessage(method);
    }

    public void LoadRewardAd()
    {
        Debug.Log("OceanengineAD: reward ad requested, none filled");
    }
}

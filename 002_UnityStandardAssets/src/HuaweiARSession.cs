using HuaweiARUnitySDK;
using UnityEngine;

/// <summary>
/// Connects the app to the AR Engine's session.
/// </summary>
public class HuaweiARSession : MonoBehaviour
{
    /// <summary>
    /// Creates, configures for world tracking, and resumes the session.
    /// </summary>
    public void Init()
    {
        ARSession.CreateSession();
        ARSession.Config(new ARWorldTrackingConfig());
        ARSession.Resume();
    }

    public void StopAR()
    {
        ARSession.Stop();
    }
}

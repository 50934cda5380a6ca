// Stand-in for the Huawei AR Engine SDK (a device service, not rebuilt): sessions, frames,
// planes, anchors and hit tests, driven by ARDevice instead of a camera.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HuaweiARUnitySDK
{
    public enum ARTrackableQueryFilter { ALL, NEW }
    public enum ARInstallStatus { INSTALLED, INSTALL_REQUESTED }
    public enum ARAvailability
    {
        UNKNOWN_ERROR, UNKNOWN_CHECKING, UNKNOWN_TIMED_OUT, UNSUPPORTED_DEVICE_NOT_CAPABLE,
        UNSUPPORTED_EMUI_NOT_CAPABLE, SUPPORTED_NOT_INSTALLED, SUPPORTED_APK_TOO_OLD, SUPPORTED_INSTALLED
    }

    public class ARUnavailableConnectServerTimeOutException : Exception { }
    public class ARUnavailableDeviceNotCompatibleException : Exception { }
    public class ARUnavailableEmuiNotCompatibleException : Exception { }
    public class ARUnavailableUserDeclinedInstallationException : Exception { }

    /// <summary>
    /// The device as the host drives it: engine availability, tracking state and detected planes.
    /// </summary>
    public static class ARDevice
    {
        public static ARAvailability Availability = ARAvailability.SUPPORTED_INSTALLED;
        /// <summary>
        /// The answer to an install request: an ARInstallStatus, or one of the exceptions to throw.
        /// </summary>
        public static object InstallAnswer = ARInstallStatus.INSTALLED;
        public static ARTrackable.TrackingState State = ARTrackable.TrackingState.TRACKING;
        internal static readonly List<ARPlane> planes = new List<ARPlane>();
        internal static bool running;

        public static ARPlane DetectPlane(Vector3 centre, Vector2 extent)
        {
            ARPlane plane = new ARPlane(centre, extent);
            planes.Add(plane);
            return plane;
        }

        internal static void StopAll()
        {
            foreach (ARPlane plane in planes) plane.stopped = true;
            planes.Clear();
        }

        public static void Reset()
        {
            StopAll();
            running = false;
            Availability = ARAvailability.SUPPORTED_INSTALLED;
            InstallAnswer = ARInstallStatus.INSTALLED;
            State = ARTrackable.TrackingState.TRACKING;
        }
    }

    public class ARConfigBase { }
    public class ARWorldTrackingConfig : ARConfigBase { }

    public static class ARSession
    {
        public static void CreateSession() { ARDevice.StopAll(); }
        /// <summary>
        /// The configuration is ignored here, whereas the engine applies it to the session.
        /// </summary>
        public static void Config(ARConfigBase config) { }
        public static void Resume() { ARDevice.running = true; }
        public static void Stop()
        {
            ARDevice.running = false;
            ARDevice.StopAll();
        }
    }

    public static class ARFrame
    {
        public static ARTrackable.TrackingState GetTrackingState()
        {
            return ARDevice.running ? ARDevice.State : ARTrackable.TrackingState.STOPPED;
        }

        /// <summary>
        /// ALL gives every detected plane; NEW each plane once, in the first call after it was detected.
        /// </summary>
        public static void GetTrackables<T>(List<T> trackables, ARTrackableQueryFilter filter) where T : ARTrackable
        {
            trackables.Clear();
            foreach (ARPlane plane in ARDevice.planes)
            {
                if (filter == ARTrackableQueryFilter.NEW)
                {
                    if (plane.reported) continue;
                    plane.reported = true;
                }
                if (plane is T t) trackables.Add(t);
            }
        }

        /// <summary>
        /// A hit on each tracked plane, at its centre.
        /// </summary>
        public static List<ARHitResult> HitTest(Touch touch)
        {
            // The touch's position is never read, so each tracked plane counts as hit at its
            // centre. The engine instead casts a ray from the touch point into the scene and
            // returns only what that ray meets.
            List<ARHitResult> hits = new List<ARHitResult>();
            foreach (ARPlane plane in ARDevice.planes)
            {
                if (plane.GetTrackingState() == ARTrackable.TrackingState.TRACKING) hits.Add(new ARHitResult(plane, plane.GetCenterPose()));
            }
            return hits;
        }
    }

    public abstract class ARTrackable
    {
        public enum TrackingState { TRACKING, PAUSED, STOPPED }
        internal bool stopped;
        public TrackingState GetTrackingState() { return stopped ? TrackingState.STOPPED : ARDevice.State; }
    }

    public class ARPoint : ARTrackable { }

    public class ARPlane : ARTrackable
    {
        readonly Vector3 centre;
        readonly Vector2 extent;
        internal bool reported;

        internal ARPlane(Vector3 centre, Vector2 extent)
        {
            this.centre = centre;
            this.extent = extent;
        }

        /// <summary>
        /// The rotation is always identity here, so a vertical or tilted plane faces the same way
        /// as a floor. The engine gives the plane's actual orientation.
        /// </summary>
        public Pose GetCenterPose() { return new Pose(centre, Quaternion.identity); }

        /// <summary>
        /// Within the plane's extent on its x and z axes.
        /// </summary>
        public bool IsPoseInPolygon(Pose pose)
        {
            // This tests an axis-aligned rectangle around the centre and ignores any rotation. The
            // engine tests the pose against the plane's detected boundary polygon.
            return Math.Abs(pose.position.x - centre.x) <= extent.x / 2f && Math.Abs(pose.position.z - centre.z) <= extent.y / 2f;
        }

        public ARAnchor CreateAnchor(Pose pose) { return new ARAnchor(this, pose); }
    }

    public class ARAnchor
    {
        readonly ARTrackable trackable;
        readonly Pose pose;
        bool detached;

        internal ARAnchor(ARTrackable trackable, Pose pose)
        {
            this.trackable = trackable;
            this.pose = pose;
        }

        public Pose GetPose() { return pose; }
        public ARTrackable.TrackingState GetTrackingState() { return detached ? ARTrackable.TrackingState.STOPPED : trackable.GetTrackingState(); }
        public void Detach() { detached = true; }
    }

    public class ARHitResult
    {
        readonly ARTrackable trackable;

        internal ARHitResult(ARTrackable trackable, Pose pose)
        {
            this.trackable = trackable;
            HitPose = pose;
        }

        public Pose HitPose { get; private set; }
        public ARTrackable GetTrackable() { return trackable; }
        public ARAnchor CreateAnchor() { return new ARAnchor(trackable, HitPose); }
    }

    public class AREnginesApk
    {
        public static readonly AREnginesApk Instance = new AREnginesApk();

        public ARAvailability CheckAvailability() { return ARDevice.Availability; }

        public ARInstallStatus RequestInstall(bool userRequestedInstall)
        {
            if (ARDevice.InstallAnswer is Exception e) throw e;
            return (ARInstallStatus)ARDevice.InstallAnswer;
        }
    }
}

namespace HuaweiARInternal
{
    public static class ARDebug
    {
        public static void LogInfo(string message) { Debug.Log(message); }
    }
}

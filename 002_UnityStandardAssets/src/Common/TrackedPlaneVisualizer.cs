using HuaweiARUnitySDK;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Follows one detected plane and shows its grid while it is tracked and the grid is switched on.
    /// </summary>
    public class TrackedPlaneVisualizer : MonoBehaviour
    {
        public GameObject MeshObject;

        private ARPlane m_TrackedPlane;

        public void Initialize(ARPlane plane)
        {
            m_TrackedPlane = plane;
            Update();
        }

        void Update()
        {
            if (m_TrackedPlane == null)
            {
                return;
            }
            ARTrackable.TrackingState state = m_TrackedPlane.GetTrackingState();
            if (state == ARTrackable.TrackingState.STOPPED)
            {
                Destroy(gameObject);
                return;
            }
            Pose pose = m_TrackedPlane.GetCenterPose();
            transform.position = pose.position;
            transform.rotation = pose.rotation;
            MeshObject.SetActive(state == ARTrackable.TrackingState.TRACKING && HuaweiARControl.isShowTrackedPlane);
        }
    }
}

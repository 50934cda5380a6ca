/*
 * Runs each frame while AR is active. It creates a visualizer for every plane the engine reports
 * as new, and while no model has been placed it watches for the start of a touch. A touch is
 * hit-tested against the AR frame, and a hit on a tracked plane becomes an anchor that
 * HuaweiARControl turns into the model. Anchors created here are kept in a list capped at 17, with
 * the oldest detached first.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using HuaweiARUnitySDK;
using HuaweiARInternal;

public class HuaweiARCreatModel : MonoBehaviour
{

    private List<ARAnchor> addedAnchors = new List<ARAnchor>();
    /// <summary>
    /// Cleared and refilled by the plane query every frame.
    /// </summary>
    private List<ARPlane> newPlanes = new List<ARPlane>();

    public GameObject planePrefabs;
    public void Update()
    {
        if (HuaweiARControl.isUpdateAR == false)
        {
            return;
        }


        DrawPlane();

        // Planes keep being drawn after placement; only touch handling stops.
        if (HuaweiARControl.isCreatModel)
        {
            return;
        }

        CheckClick();
    }

    /// <summary>
    /// 生成并管理TrackedPlane
    /// </summary>
    private void DrawPlane()
    {
        newPlanes.Clear();
        ARFrame.GetTrackables<ARPlane>(newPlanes, ARTrackableQueryFilter.NEW);
        for (int i = 0; i < newPlanes.Count; i++)
        {
            GameObject planeObject = Instantiate(planePrefabs, Vector3.zero, Quaternion.identity, this.transform);
            planeObject.GetComponent<TrackedPlaneVisualizer>().Initialize(newPlanes[i]);
        }
    }

    /// <summary>
    /// 检查是否触屏幕
    /// </summary>
    private void CheckClick()
    {      
        if (ARFrame.GetTrackingState() == ARTrackable.TrackingState.TRACKING && Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                DrawARModel(touch);
            }
        }
    }

    /// <summary>
    /// 生成虚拟物体并设置为Android监听事件
    /// </summary>
    /// <param name="touch"></param>
    private void DrawARModel(Touch touch)
    {
        List<ARHitResult> hitResults = ARFrame.HitTest(touch);
        ARHitResult hitObject = null;
        ARTrackable trackable = null;

        bool hitTest = false;
        // A plane hit inside its polygon ends the search; point hits are remembered but the loop
        // continues, so a later plane hit still wins, and otherwise the last point hit is kept.
        foreach (ARHitResult hit in hitResults)
        {
            trackable = hit.GetTrackable();
            if (trackable is ARPlane && ((ARPlane)trackable).IsPoseInPolygon(hit.HitPose)
            || trackable is ARPoint)
            {
                hitObject = hit;
                hitTest = true;
                if(trackable is ARPlane)
                {
                    break;
                }
            }
        }
        if (!hitTest)
        {
            ARDebug.LogInfo("_DrawARLogo can't hit!");
            return;
        }
        // Checked before adding: with 17 anchors the oldest is detached and removed, then the new
        // one brings the count back to 17.
        if (addedAnchors.Count > 16)
        {
            addedAnchors[0].Detach();
            addedAnchors.RemoveAt(0);
        }

        trackable = hitObject.GetTrackable();

        // A point hit stops here without creating an anchor or a model.
        if (trackable is ARPlane)
        {
            //生成锚点，作为放置虚拟物体的位置标记。
            ARAnchor anchor = hitObject.CreateAnchor();
            addedAnchors.Add(anchor);
            HuaweiARControl.Instance.CreatARModel(anchor);
        }

       
    }

}

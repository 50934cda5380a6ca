/*
 * Keeps a placed AR model aligned with the anchor it was created on, and shows or hides the
 * model's mesh object depending on the anchor's tracking state. Initialize stores the anchor and
 * runs one update straight away. After that, Unity's per-frame Update copies the anchor pose while
 * tracking and destroys the whole object once tracking stops. The virtual StartAR, PauseAR and
 * ClearUp hooks let a controller show, hide or remove the model, and subclasses override the empty
 * name-label and model-type hooks.
 */
using UnityEngine;
using HuaweiARUnitySDK;

public class ARDiscovery : MonoBehaviour
{
    /// <summary>
    /// 用于生成虚拟物体位置
    /// </summary>
    private ARAnchor m_anchor;
    /// <summary>
    /// Child object that is switched on and off; the anchor pose moves this component's own
    /// GameObject, not this child.
    /// </summary>
    public GameObject m_MeshRenderer;

    public void Initialize(ARAnchor anchor)
    {
        m_anchor = anchor;
        // Running Update here places the model on the anchor in the same frame instead of waiting
        // for the next one.
        Update();

    }

    public void Update()
    {
        if (m_anchor == null)
        {
            m_MeshRenderer.SetActive(false);
            m_MeshRenderer.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            return;
        }
        switch (m_anchor.GetTrackingState())
        {
            case ARTrackable.TrackingState.TRACKING:
                Pose pose = m_anchor.GetPose();
                this.gameObject.transform.position = pose.position;
                this.gameObject.transform.rotation = pose.rotation;
                // After taking the anchor's orientation, the model is turned a further 225 degrees
                // about its own Y axis.
                this.gameObject.transform.Rotate(0f, 225f, 0f, Space.Self);
                m_MeshRenderer.SetActive(true);
                break;
            case ARTrackable.TrackingState.PAUSED:
                m_MeshRenderer.SetActive(false);
                break;
            case ARTrackable.TrackingState.STOPPED:
            // STOPPED and any other state remove the whole GameObject; Unity carries out Destroy
            // at the end of the frame.
            default:
                m_MeshRenderer.SetActive(false);
                Destroy(this.gameObject);
                break;
        }
    }

    /// <summary>
    /// 开始显示
    /// </summary>
    public virtual void StartAR()
    {
        m_MeshRenderer.SetActive(true);
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public virtual void PauseAR()
    {
        m_MeshRenderer.SetActive(false);
    }

    /// <summary>
    /// 关闭时调用
    /// </summary>
    public virtual void ClearUp()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 显示星座名字
    /// </summary>
    public virtual void ShowStarsNameUI() { }
    /// <summary>
    /// 隐藏星座名字
    /// </summary>
    public virtual void HideStarNameUI() { }

    /// <summary>
    /// 切换为确定位置模式，消除脚本
    /// </summary>
    public virtual void DestroryScriptRetainMesh() 
    {
        m_MeshRenderer.SetActive(true);
        m_MeshRenderer.transform.localPosition = Vector3.zero;
        // Only this component is destroyed, so anchor tracking stops and the object stays where it
        // was last placed.
        Destroy(this);
    }

    public virtual void ChangeModelType(bool b) { }
}

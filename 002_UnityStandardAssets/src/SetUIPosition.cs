using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A screen label for one target object.
/// </summary>
public class SetUIPosition : MonoBehaviour
{
    public Text TextInfo;
    public RectTransform RectTransformPoint;
    public Transform TargetObject;

    /// <summary>
    /// The target's distance to the camera; the farther of two overlapping labels hides.
    /// </summary>
    [HideInInspector]
    public float ColliderLevel;

    /// <summary>
    /// Sets the target and the label text.
    /// </summary>
    public void AddTargetObject(Transform target, string name)
    {
        TargetObject = target;
        TextInfo.text = name;
    }

    public virtual void LateUpdate()
    {
    }
}

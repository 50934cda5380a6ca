/*
 * Registers for scaling and stores its initial scale; SetScale multiplies that original, so
 * repeated calls don't compound.
 */
using UnityEngine;

public class StarScaleFromCameraField : MonoBehaviour
{
    protected void Start()
    {
        UsingModels.Instance.BackgroundStarScaleFromCameraField.Add(this);
        _Temp = transform.localScale;
    }
    public virtual void SetScale(float scale)
    {
        transform.localScale = _Temp * scale;
    }
    Vector3 _Temp;
}

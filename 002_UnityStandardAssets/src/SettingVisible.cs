/*
 * Shows or hides one GameObject according to the setting chosen by TheType. Start subscribes to
 * the matching change event and applies the current value at once, so the object is right before
 * any change arrives.
 */
using UnityEngine;

public class SettingVisible : MonoBehaviour
{
    public GameObject GameObjectVisible;

    public Type TheType;
    public enum Type
    {
        Line,
        Constellation
    }

    void Start()
    {
        switch (TheType)
        {
            case Type.Line:
                UsingModels.Instance.SettingLineVisivle += Visible;
                Visible(UsingModels.LineVisible);
                break;
            case Type.Constellation:
                UsingModels.Instance.SettingConstellationVisivle += Visible;
                Visible(UsingModels.ConstellationVisible);
                break;
            default:
                break;
        }
    }

    private void Visible(bool b)
    {
        GameObjectVisible.SetActive(b);
    }

}

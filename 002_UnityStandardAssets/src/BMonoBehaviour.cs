/*
 * Runs the overridable BUpdate each frame only while the static canUpdate flag, shared by all
 * subclasses, is true.
 */
using UnityEngine;

public class BMonoBehaviour : MonoBehaviour
{
    public static bool canUpdate = true;

    void Update()
    {
        if (canUpdate)
        {
            BUpdate();
        }
    }

    protected virtual void BUpdate()
    {
    }

}

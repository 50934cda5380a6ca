/*
 * Turns the moon and its mask to the sun's world rotation at start and after every star position
 * update, then clears the moon's local z roll.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoonLookAtSun : MonoBehaviour
{
    public Transform SunTarnsform;
    public Transform MoonTarnsform;
    public Transform MoonMaskTarnsform;
    void Start()
    {
        //更新位置
        UsingModels.Instance.SetAllStarPosition += UpdateTrans;

        UpdateTrans();
    }

    void UpdateTrans() {
        StartCoroutine("IUpdateTrans");
    }

    IEnumerator IUpdateTrans()
    {
        // Runs after the frame's updates, so the sun rotation read here is this frame's.
        yield return new WaitForEndOfFrame();

        MoonMaskTarnsform.eulerAngles = SunTarnsform.eulerAngles;
        MoonTarnsform.eulerAngles = SunTarnsform.eulerAngles;
        // Keeps local x and y but sets roll to 0.
        MoonTarnsform.localEulerAngles = new Vector3(MoonTarnsform.localEulerAngles.x, MoonTarnsform.localEulerAngles.y, 0);
    }
}

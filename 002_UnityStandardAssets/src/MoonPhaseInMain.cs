/*
 * Tilts the moon to its parallactic angle for the app's UTC time and GPS location, at start and
 * after each star position update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SunCalcNet.Model;

public class MoonPhaseInMain : MonoBehaviour
{
    public Transform MoonTransform;
    private MoonPosition MyMoonPosition;
    void Start()
    {
        UpdateMoonPhase();
        UsingModels.Instance.SetAllStarPosition += UpdateMoonPhase;
    }

    public void UpdateMoonPhase() {
        StartCoroutine("IUpdateMoonPhase");
    }

    IEnumerator IUpdateMoonPhase()
    {
        yield return new WaitForEndOfFrame();

        MyMoonPosition = SunCalcNet.MoonCalc.GetMoonPosition(UtcTimeInApp.UtcTime, GetGPS.latitude, GetGPS.longitude);

        // The angle is in radians and is turned into degrees about local z, for example π/4
        // becomes 45°.
        MoonTransform.localEulerAngles = new Vector3(0, 0, (float)MyMoonPosition.ParallacticAngle * 180f / Mathf.PI);
    }
}

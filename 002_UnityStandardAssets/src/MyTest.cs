using System;
using SunCalcNet.Model;
using UnityEngine;
using UnityEngine.UI;

public class MyTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

        // lat and lng are passed in that order, latitude first.
        MoonPosition = SunCalcNet.MoonCalc.GetMoonPosition(DateTime.Now, lat, lng);
        MoonIllumination = SunCalcNet.MoonCalc.GetMoonIllumination(DateTime.Now);
        MoonPhase = SunCalcNet.MoonCalc.GetMoonPhase(DateTime.Now, lat, lng);
        Debug.Log("Azimuth:" + MoonPosition.Azimuth + "\nAltitude:" + MoonPosition.Altitude + "\nDistance" + MoonPosition.Distance + "\nParallacticAngle:" + MoonPosition.ParallacticAngle);
        Debug.Log("Fraction:" + MoonIllumination.Fraction + "\nPhase:" + MoonIllumination.Phase + "\nAngle:" + MoonIllumination.Angle);
        Debug.Log("Rise:" + MoonPhase.Rise + "\nSet:" + MoonPhase.Set);
        // Rise or Set is null, and logs as null, if the moon has no rise or set on this day.
        var r = MoonPhase.Rise;
        var s = MoonPhase.Set;
        // Adds eight hours for display, e.g. a 14:00 time shows as 22:00.
        Debug.Log(r?.AddHours(8));
        Debug.Log(s?.AddHours(8));
    }

    MoonPosition MoonPosition;
    MoonIllumination MoonIllumination;
    MoonPhase MoonPhase;

    double lng = 114.31;
    double lat = 30.52;

}

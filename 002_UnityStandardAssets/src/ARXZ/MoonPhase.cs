/*
 * Drives a moon-phase view: it orients sun, moon and mask transforms from the GPS position and a
 * shared UTC time, then fills UI texts with moonrise and moonset times, position angles, distance,
 * lit fraction, age in days and a phase label. Start runs one update and subscribes to
 * UsingModels' SetAllStarPosition event, so each later broadcast reruns the same coroutine. Rise
 * and set times come from SunCalcNet's MoonCalc and are searched across neighbouring days to land
 * on the selected local day. ChangeMoonPaseType is separate and only toggles a type value
 * forwarded to UsingModels.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using SunCalcNet.Model;
using UnityEngine.UI;
using SunCalcNet;

namespace ARXZ
{
    public class MoonPhase : MonoBehaviour
    {
        //月球模型
        public Transform SunTransform;
        public Transform MoonTransform;
        public Transform MoonMaskTransform;
        public TimeSetting MyTimeSetting;
        public Transform MoonMaskTransform2;
        public Transform MoonMaskTransform3;
        /// <summary>
        /// From and To are projected to screen space by CameraMoonPhase, and the direction between
        /// them sets the roll of MoonMaskTransform2.
        /// </summary>
        public Transform From;//起点
        public Transform To;//结束点
        public Camera CameraMoonPhase;//ARcamera
        //月相信息
        public Text TextMoonRiseSet;
        public Text TextMoonAzimuth;
        public Text TextMoonAltitude;
        public Text TextMoonDistance;
        public Text TextMoonTime;
        public Text TextMoonParallacticAngle;
        public Text TextMoonFraction;
        public Text TextMoonPhase;
        public Text TextMoonAngle;

        /// <summary>
        /// Thirty labels indexed by the rounded age in days; index 0 and index 29 hold the same
        /// label, so ages 0 and 29 read alike.
        /// </summary>
        string[] MoonPhaseName = { "新月", "娥眉月", "娥眉月", "娥眉月", "娥眉月", "娥眉月", "娥眉月", "上弦月", "盈凸月", "盈凸月", "盈凸月", "盈凸月", "盈凸月", "盈凸月", "盈凸月", "满月", "亏凸月", "亏凸月", "亏凸月", "亏凸月", "亏凸月", "亏凸月", "下弦月", "残月", "残月", "残月", "残月", "残月", "残月", "新月" };

        SunCalcNet.Model.MoonPosition MyMoonPosition;
        SunCalcNet.Model.MoonIllumination MyMoonIllumination;
        /// <summary>
        /// Divisor that turns the illumination Phase into a whole-day index: Phase 0.5 gives 0.5 /
        /// 0.0338638 ≈ 14.77, rounded to 15.
        /// </summary>
        private const float phaseValue = 0.0338638f;

        void Start()
        {
            this.UpdateMoonPhase();

            // Subscribed after the first update, so each later SetAllStarPosition broadcast reruns
            // the whole computation.
            UsingModels.Instance.SetAllStarPosition += new UsingModels.SetAllStarPositionDelegate(UpdateMoonPhase);
        }

        public void UpdateMoonPhase()
        {
            // Starts the coroutine by its string name, so renaming IUpdateMoonPhase without
            // changing this string stops updates with no compile error.
            this.StartCoroutine("IUpdateMoonPhase");
        }

        private IEnumerator IUpdateMoonPhase()
        {
            // Runs at the end of the frame, so the screen projections below use the camera and
            // transforms as they stand after this frame's changes.
            yield return new WaitForEndOfFrame();
            SunTransform.eulerAngles = CelestialCoordinates.CalculateWorldCoordinates(GetGPS.longitude, GetGPS.latitude, "Sun", UtcTimeInMoonPhase.UtcTimeMoonPhase);
            MoonTransform.eulerAngles = CelestialCoordinates.CalculateWorldCoordinates(GetGPS.longitude, GetGPS.latitude, "moon", UtcTimeInMoonPhase.UtcTimeMoonPhase);
            MoonMaskTransform.eulerAngles = SunTransform.eulerAngles;
            Vector2 vector1 = CameraMoonPhase.WorldToScreenPoint(From.position);
            Vector2 vector2 = CameraMoonPhase.WorldToScreenPoint(To.position);
            // Screen-space vector from To to From; its angle against the x axis becomes the mask
            // roll.
            Vector2 vector = vector1 - vector2;
            // Vector2.Angle is unsigned (0 to 180), so the sign of y picks the branch: (1,1) gives
            // 45 and becomes 135, while (1,-1) gives 45 and stays 45.
            float JiaJiao = Vector2.Angle(vector, new Vector2(1, 0));
            if (vector.y > 0)
            {
                MoonMaskTransform2.localEulerAngles = new Vector3(MoonMaskTransform2.localEulerAngles.x, MoonMaskTransform2.localEulerAngles.y, -JiaJiao + 180);
            }
            else
            {
                MoonMaskTransform2.localEulerAngles = new Vector3(MoonMaskTransform2.localEulerAngles.x, MoonMaskTransform2.localEulerAngles.y, JiaJiao);
            }

            // Mask 3 copies mask 2's world rotation so both stay aligned; this copy is repeated at
            // the end after mask 2 changes again.
            MoonMaskTransform3.eulerAngles = MoonMaskTransform2.eulerAngles;
            MyMoonPosition = SunCalcNet.MoonCalc.GetMoonPosition(UtcTimeInMoonPhase.UtcTimeMoonPhase, GetGPS.latitude, GetGPS.longitude);
            MyMoonIllumination = SunCalcNet.MoonCalc.GetMoonIllumination(UtcTimeInMoonPhase.UtcTimeMoonPhase);
            DateTime TimeMoonRise = GetMoonRise(UtcTimeInMoonPhase.UtcTimeMoonPhase, GetGPS.latitude, GetGPS.longitude);
            // If the rise found for the selected time falls on another local day, the search is
            // repeated from one day earlier.
            if (TimeMoonRise.ToLocalTime().Day != UtcTimeInMoonPhase.UtcTimeMoonPhase.ToLocalTime().Day)
            {
                TimeMoonRise = GetMoonRise(UtcTimeInMoonPhase.UtcTimeMoonPhase.AddDays(-1), GetGPS.latitude, GetGPS.longitude);
            }
            DateTime TimeMoonSet = GetMoonSet(UtcTimeInMoonPhase.UtcTimeMoonPhase, GetGPS.latitude, GetGPS.longitude);
            // Moonset uses the same one-day-back retry; if that still misses the selected local
            // day, the same-date result is taken again.
            if(TimeMoonSet.ToLocalTime().Day != UtcTimeInMoonPhase.UtcTimeMoonPhase.ToLocalTime().Day)
            {
                TimeMoonSet = GetMoonSet(UtcTimeInMoonPhase.UtcTimeMoonPhase.AddDays(-1), GetGPS.latitude, GetGPS.longitude);
            }
            if (TimeMoonSet.ToLocalTime().Day != UtcTimeInMoonPhase.UtcTimeMoonPhase.ToLocalTime().Day)//再拉不回来
            {
                TimeMoonSet = GetMoonSet(UtcTimeInMoonPhase.UtcTimeMoonPhase, GetGPS.latitude, GetGPS.longitude);
            }
            string strRiseSet;

            // Times on the selected local day show as HH:mm; times on any other day also get a
            // MM月dd日 date in parentheses.
            if (TimeMoonRise.ToLocalTime().Day == UtcTimeInMoonPhase.UtcTimeMoonPhase.ToLocalTime().Day)
            {
                strRiseSet = "月出:" + TimeMoonRise.ToLocalTime().ToString("HH:mm");
            }
            else
            {
                strRiseSet = "月出:" + TimeMoonRise.ToLocalTime().ToString("HH:mm") + "(" + TimeMoonRise.ToLocalTime().ToString("MM月dd日") + ")";
            }
            if (TimeMoonSet.ToLocalTime().Day == UtcTimeInMoonPhase.UtcTimeMoonPhase.ToLocalTime().Day)
            {
                strRiseSet = strRiseSet + "月落:" + TimeMoonSet.ToLocalTime().ToString("HH:mm");
            }
            else
            {
                strRiseSet = strRiseSet + "月落:" + TimeMoonSet.ToLocalTime().ToString("HH:mm") + "(" + TimeMoonSet.ToLocalTime().ToString("MM月dd日") + ")";
            }
            TextMoonRiseSet.text = strRiseSet;
            // MoonCalc angles are radians and are shown in degrees, for example 1.5708 rad
            // displays as about 90.
            TextMoonAzimuth.text = "Azimuth:" + (MyMoonPosition.Azimuth * 180 / Mathf.PI).ToString();
            TextMoonAltitude.text = "Altitude:" + (MyMoonPosition.Altitude * 180 / Mathf.PI).ToString();
            TextMoonDistance.text = "距离地球：" + MyMoonPosition.Distance.ToString("0.00") + " 千米";
            TextMoonParallacticAngle.text = "ParallacticAngle:" + (MyMoonPosition.ParallacticAngle * 180 / Mathf.PI).ToString();
            //MyMoonPosition.ParallacticAngle:月面特征垂直运动方向的角度。北方为零，东方为90
            TextMoonFraction.text = "受照面积：" + ((int)(MyMoonIllumination.Fraction * 100)).ToString() + "%";
            // Convert.ToInt16 rounds to nearest, so Phase 0.99 gives 29.24 and then 29; Phase
            // above about 0.999 gives 30, which the modulo below wraps to index 0.
            short nDayIndex = Convert.ToInt16((float)MyMoonIllumination.Phase / phaseValue);
            TextMoonTime.text = "月龄:" + nDayIndex + "天";
            TextMoonPhase.text = MoonPhaseName[nDayIndex % MoonPhaseName.Length];
            TextMoonAngle.text = "Angle:" + MyMoonIllumination.Angle.ToString();

            // Sets mask 2's local rotation to z equal to the parallactic angle in degrees, with x
            // and y set to zero; mask 3 then copies its world rotation.
            MoonMaskTransform2.localEulerAngles = new Vector3(0, 0, (float)MyMoonPosition.ParallacticAngle * 180 / (float)Math.PI);
            MoonMaskTransform3.eulerAngles = MoonMaskTransform2.eulerAngles;
        }



        /// <summary>
        /// 获取月亮出月时间
        /// </summary>
        /// <param name="utcDateTime"></param>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <returns></returns>
        public DateTime GetMoonRise(DateTime utcDateTime, float latitude, float longitude)
        {
            SunCalcNet.Model.MoonPhase moonphase = MoonCalc.GetMoonPhase(utcDateTime, latitude, longitude);

            // When the day has no rise, logs a warning and recurses one day earlier, repeating
            // until some day yields a rise time.
            if (!moonphase.Rise.HasValue)
            {
                Debug.LogWarning("AlwaysUp" + utcDateTime);
                return GetMoonRise(utcDateTime.AddDays(-1), latitude, longitude);
            }
            else
            {
                return moonphase.Rise.Value;
            }
        }
        /// <summary>
        /// 获取月亮落月时间
        /// </summary>
        /// <param name="utcDateTime"></param>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <returns></returns>
        public DateTime GetMoonSet(DateTime utcDateTime, float latitude, float longitude)
        {
            SunCalcNet.Model.MoonPhase moonphase = MoonCalc.GetMoonPhase(utcDateTime, latitude, longitude);

            // When no set exists, recurses one day later instead, so the result can fall after the
            // requested date.
            if (!moonphase.Set.HasValue)
            {
                Debug.LogWarning("AlwaysDown" + utcDateTime);
                return GetMoonSet(utcDateTime.AddDays(1), latitude, longitude);
            }
            else
            {
                return moonphase.Set.Value;
            }
        }

        /// <summary>
        /// Starts true, so the first ChangeMoonPaseType call sends type 1; each call flips the flag
        /// and sends the other value.
        /// </summary>
        bool Type1 = true;//月体白天阴影记录开关

        /// <summary>
        /// 月相类型turn
        /// </summary>
        public void ChangeMoonPaseType()
        {
            if (Type1 == true)
            {
                Type1 = false;
                UsingModels.Instance.SetMoonPhaseType(1);
            }
            else
            {
                Type1 = true;
                UsingModels.Instance.SetMoonPhaseType(0);
            }
        }
    }
}

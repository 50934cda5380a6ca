using System;
using SunCalcNet;
using UnityEngine;

/// <summary>
/// Euler angles that point a transform at a body in the sky: x is minus the altitude, y the
/// azimuth from north towards east, in degrees.
/// </summary>
public static class CelestialCoordinates
{
    static readonly DateTime J2000 = new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The Sun ("sun") or the Moon ("moon"), in either case, at that UTC time.
    /// </summary>
    public static Vector3 CalculateWorldCoordinates(float longitude, float latitude, string body, DateTime utc)
    {
        if (body.ToLower() == "sun")
        {
            var sun = SunCalc.GetSunPosition(utc, latitude, longitude);
            return ToEuler(sun.Altitude, sun.Azimuth, 0);
        }
        var moon = MoonCalc.GetMoonPosition(utc, latitude, longitude);
        return ToEuler(moon.Altitude, moon.Azimuth, 0);
    }

    /// <summary>
    /// A point of right ascension ra and declination dec, in degrees, at UtcTimeInApp.UtcTime;
    /// z is kept as the Euler z.
    /// </summary>
    public static Vector3 CalculateWorldCoordinates(float longitude, float latitude, float ra, float dec, float z)
    {
        const double rad = Math.PI / 180;
        double days = (UtcTimeInApp.UtcTime.ToUniversalTime() - J2000).TotalDays;
        // Local sidereal time less the right ascension.
        double hourAngle = rad * (280.16 + 360.9856235 * days + longitude - ra);
        double phi = rad * latitude, delta = rad * dec;
        double altitude = Math.Asin(Math.Sin(phi) * Math.Sin(delta) + Math.Cos(phi) * Math.Cos(delta) * Math.Cos(hourAngle));
        double azimuth = Math.Atan2(Math.Sin(hourAngle), Math.Cos(hourAngle) * Math.Sin(phi) - Math.Tan(delta) * Math.Cos(phi));
        return ToEuler(altitude, azimuth, z);
    }

    /// <summary>
    /// Altitude and azimuth in radians, the azimuth from south towards west.
    /// </summary>
    static Vector3 ToEuler(double altitude, double azimuth, float z)
    {
        return new Vector3((float)(-altitude * 180 / Math.PI), (float)(azimuth * 180 / Math.PI + 180), z);
    }
}

// Replacement for the SunCalcNet package, which the package registry here does not serve: the
// Sun's and the Moon's positions, the Moon's illumination and its rise and set, computed with
// the low-precision formulas (mean elements per day since J2000, obliquity, sidereal time).
using System;
using SunCalcNet.Model;

namespace SunCalcNet.Model
{
    /// <summary>
    /// Angles in radians, azimuth from south towards west; distance in km.
    /// </summary>
    public class MoonPosition
    {
        public MoonPosition(double azimuth, double altitude, double distance, double parallacticAngle)
        {
            Azimuth = azimuth;
            Altitude = altitude;
            Distance = distance;
            ParallacticAngle = parallacticAngle;
        }
        public double Azimuth { get; }
        public double Altitude { get; }
        public double Distance { get; }
        public double ParallacticAngle { get; }
    }

    /// <summary>
    /// Fraction lit 0..1; Phase 0..1, 0 new moon and 0.5 full; Angle of the bright limb in radians.
    /// </summary>
    public class MoonIllumination
    {
        public MoonIllumination(double fraction, double phase, double angle)
        {
            Fraction = fraction;
            Phase = phase;
            Angle = angle;
        }
        public double Fraction { get; }
        public double Phase { get; }
        public double Angle { get; }
    }

    /// <summary>
    /// Rise and set in UTC within the 24 hours from 00:00 UTC of the date; null when there is none.
    /// </summary>
    public class MoonPhase
    {
        public MoonPhase(DateTime? rise, DateTime? set)
        {
            Rise = rise;
            Set = set;
        }
        public DateTime? Rise { get; }
        public DateTime? Set { get; }
    }

    public class SunPosition
    {
        public SunPosition(double azimuth, double altitude)
        {
            Azimuth = azimuth;
            Altitude = altitude;
        }
        public double Azimuth { get; }
        public double Altitude { get; }
    }
}

namespace SunCalcNet
{
    static class Sky
    {
        internal const double Rad = Math.PI / 180;
        const double Obliquity = Rad * 23.4397;
        static readonly DateTime J2000 = new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc);

        internal static double Days(DateTime date)
        {
            return (date.ToUniversalTime() - J2000).TotalDays;
        }

        /// <summary>
        /// Equatorial coordinates of an ecliptic longitude and latitude.
        /// </summary>
        internal static void Equatorial(double lon, double lat, out double ra, out double dec)
        {
            ra = Math.Atan2(Math.Sin(lon) * Math.Cos(Obliquity) - Math.Tan(lat) * Math.Sin(Obliquity), Math.Cos(lon));
            dec = Math.Asin(Math.Sin(lat) * Math.Cos(Obliquity) + Math.Cos(lat) * Math.Sin(Obliquity) * Math.Sin(lon));
        }

        /// <summary>
        /// Local hour angle of a right ascension for an observer at that longitude in degrees.
        /// </summary>
        internal static double HourAngle(double days, double lng, double ra)
        {
            return Rad * (280.16 + 360.9856235 * days + lng) - ra;
        }

        internal static double Azimuth(double hourAngle, double phi, double dec)
        {
            return Math.Atan2(Math.Sin(hourAngle), Math.Cos(hourAngle) * Math.Sin(phi) - Math.Tan(dec) * Math.Cos(phi));
        }

        internal static double Altitude(double hourAngle, double phi, double dec)
        {
            return Math.Asin(Math.Sin(phi) * Math.Sin(dec) + Math.Cos(phi) * Math.Cos(dec) * Math.Cos(hourAngle));
        }

        internal static void Sun(double days, out double ra, out double dec)
        {
            double anomaly = Rad * (357.5291 + 0.98560028 * days);
            double centre = Rad * (1.9148 * Math.Sin(anomaly) + 0.02 * Math.Sin(2 * anomaly) + 0.0003 * Math.Sin(3 * anomaly));
            double perihelion = Rad * 102.9372;
            Equatorial(anomaly + centre + perihelion + Math.PI, 0, out ra, out dec);
        }

        internal static void Moon(double days, out double ra, out double dec, out double distance)
        {
            double meanLongitude = Rad * (218.316 + 13.176396 * days);
            double anomaly = Rad * (134.963 + 13.064993 * days);
            double argumentOfLatitude = Rad * (93.272 + 13.229350 * days);
            Equatorial(meanLongitude + Rad * 6.289 * Math.Sin(anomaly), Rad * 5.128 * Math.Sin(argumentOfLatitude), out ra, out dec);
            distance = 385001 - 20905 * Math.Cos(anomaly);
        }
    }

    public static class SunCalc
    {
        public static SunPosition GetSunPosition(DateTime date, double lat, double lng)
        {
            double days = Sky.Days(date), phi = Sky.Rad * lat;
            Sky.Sun(days, out double ra, out double dec);
            double h = Sky.HourAngle(days, lng, ra);
            return new SunPosition(Sky.Azimuth(h, phi, dec), Sky.Altitude(h, phi, dec));
        }
    }

    public static class MoonCalc
    {
        public static MoonPosition GetMoonPosition(DateTime date, double lat, double lng)
        {
            double days = Sky.Days(date), phi = Sky.Rad * lat;
            Sky.Moon(days, out double ra, out double dec, out double distance);
            double h = Sky.HourAngle(days, lng, ra);
            double parallactic = Math.Atan2(Math.Sin(h), Math.Tan(phi) * Math.Cos(dec) - Math.Sin(dec) * Math.Cos(h));
            return new MoonPosition(Sky.Azimuth(h, phi, dec), Sky.Altitude(h, phi, dec), distance, parallactic);
        }

        public static MoonIllumination GetMoonIllumination(DateTime date)
        {
            const double sunDistance = 149598000;
            double days = Sky.Days(date);
            Sky.Sun(days, out double sunRa, out double sunDec);
            Sky.Moon(days, out double moonRa, out double moonDec, out double moonDistance);
            double elongation = Math.Acos(Math.Sin(sunDec) * Math.Sin(moonDec) + Math.Cos(sunDec) * Math.Cos(moonDec) * Math.Cos(sunRa - moonRa));
            double incidence = Math.Atan2(sunDistance * Math.Sin(elongation), moonDistance - sunDistance * Math.Cos(elongation));
            double angle = Math.Atan2(Math.Cos(sunDec) * Math.Sin(sunRa - moonRa),
                Math.Sin(sunDec) * Math.Cos(moonDec) - Math.Cos(sunDec) * Math.Sin(moonDec) * Math.Cos(sunRa - moonRa));
            return new MoonIllumination((1 + Math.Cos(incidence)) / 2, 0.5 + 0.5 * incidence * (angle < 0 ? -1 : 1) / Math.PI, angle);
        }

        /// <summary>
        /// Finds where the Moon's altitude crosses the horizon by fitting a parabola through its
        /// altitude at three whole hours, two hours at a time.
        /// </summary>
        public static Model.MoonPhase GetMoonPhase(DateTime date, double lat, double lng)
        {
            const double horizon = 0.125 * Sky.Rad;
            DateTime start = date.ToUniversalTime().Date;
            Func<int, double> height = hour => GetMoonPosition(start.AddHours(hour), lat, lng).Altitude - horizon;
            double? rise = null, set = null;
            double before = height(0);
            for (int hour = 1; hour <= 23 && !(rise.HasValue && set.HasValue); hour += 2)
            {
                double middle = height(hour), after = height(hour + 1);
                double a = (before + after) / 2 - middle, b = (after - before) / 2;
                double vertexX = -b / (2 * a), vertexY = (a * vertexX + b) * vertexX + middle;
                double discriminant = b * b - 4 * a * middle;
                if (discriminant >= 0)
                {
                    double dx = Math.Sqrt(discriminant) / (2 * Math.Abs(a));
                    double x1 = vertexX - dx, x2 = vertexX + dx;
                    bool in1 = Math.Abs(x1) <= 1, in2 = Math.Abs(x2) <= 1;
                    if (in1 && in2)
                    {
                        rise = rise ?? hour + (vertexY < 0 ? x2 : x1);
                        set = set ?? hour + (vertexY < 0 ? x1 : x2);
                    }
                    else if (in1 || in2)
                    {
                        double x = in1 ? x1 : x2;
                        if (before < 0) rise = rise ?? hour + x;
                        else set = set ?? hour + x;
                    }
                }
                before = after;
            }
            return new Model.MoonPhase(rise.HasValue ? start.AddHours(rise.Value) : (DateTime?)null, set.HasValue ? start.AddHours(set.Value) : (DateTime?)null);
        }
    }
}

using System;

/// <summary>
/// The UTC time the moon-phase view shows; the current time at start.
/// </summary>
public static class UtcTimeInMoonPhase
{
    public static DateTime UtcTimeMoonPhase = DateTime.UtcNow;
}

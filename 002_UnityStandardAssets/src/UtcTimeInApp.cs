using System;

/// <summary>
/// The UTC time the sky view shows; the current time at start.
/// </summary>
public static class UtcTimeInApp
{
    public static DateTime UtcTime = DateTime.UtcNow;
}

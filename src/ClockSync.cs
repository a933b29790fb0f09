/*
 * Keeps a process-wide clock correction taken from one parsed server time and applies it to local
 * times before they are formatted. SetOffsetFromText stores the server's date and separate hour
 * and minute differences from the local clock. ApplyOffset shifts a time by those differences onto
 * the stored date, and passes input through unchanged until a sync succeeds. The formatters
 * convert to UTC and render with format strings that are looked up once or on each call.
 */
using System;

public static class ClockSync
{
    static ClockSync()
    {
        // Both formats are looked up once, on first use of the type: timestampFormat serves
        // CurrentTimestamp and FormatIsoUtc, and utcFormat serves FormatUtc.
        timestampFormat = ResourceLoader.LookupString(41498);
        utcFormat = ResourceLoader.LookupString(41700);
    }

    private static readonly string timestampFormat;
    private static readonly string utcFormat;
    private static bool isSynchronized;
    private static System.DateTime serverTime;
    /// <summary>
    /// The offsets are kept per field, not as one span: a server time of 14:05 against a local
    /// 12:50 stores an hour offset of 2 and a minute offset of -45.
    /// </summary>
    private static int hourOffset;
    private static int minuteOffset;

    public static void SetOffsetFromText(string text)
    {
        DateTime systemDateTime1 = new System.DateTime();
        try
        {
            // A parse failure is caught and logged, and leaves every static field as it was, so an
            // earlier sync stays in effect.
            DateTime systemDateTime3 = System.DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            systemDateTime1 = System.DateTime.Now;
            isSynchronized = true;
            serverTime = systemDateTime3;
            hourOffset = systemDateTime3.Hour - systemDateTime1.Hour;
            minuteOffset = systemDateTime3.Minute - systemDateTime1.Minute;
        }
        catch (System.Exception e)
        {
            LogWriter.LogWarning(ResourceLoader.LookupString(41936) + e.ToString());
        }
    }

    public static System.DateTime ApplyOffset(System.DateTime value)
    {
        if (!isSynchronized)
        {
            return value;
        }

        var systemDateTime1 = serverTime;
        var num1 = value.Hour + hourOffset;
        var num2 = value.Minute + minuteOffset;
        // An out-of-range hour keeps the input hour and also clears hourOffset for all later
        // calls: 23:10 with an offset of 2 gives 25, so 23 is used.
        if (num1 < 0 || num1 > 23)
        {
            num1 = value.Hour;
            hourOffset = 0;
        }
        // Minutes follow the same rule: 10:30 with an offset of -45 gives -15, so 30 is kept and
        // minuteOffset becomes 0.
        if (num2 < 0 || num2 > 59)
        {
            num2 = value.Minute;
            minuteOffset = 0;
        }
        // Seconds are dropped and the kind is Unspecified, so ToUniversalTime in the callers
        // treats the result as local time.
        return new System.DateTime(systemDateTime1.Year, systemDateTime1.Month, systemDateTime1.Day, num1, num2, 0);
    }

    public static string FormatUtc(System.DateTime value)
    {
        System.DateTime systemDateTime1 = ApplyOffset(value);
        System.DateTime universalTime = systemDateTime1.ToUniversalTime();
        return universalTime.ToString(utcFormat, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string CurrentTimestamp()
    {
        var systemDateTime1 = ApplyOffset(System.DateTime.Now);
        // Rebuilding with Local kind fixes how ToUniversalTime reads the value. When unsynced, Now
        // passes through with its seconds and milliseconds intact.
        DateTime systemDateTime2 = new System.DateTime(systemDateTime1.Year, systemDateTime1.Month, systemDateTime1.Day, systemDateTime1.Hour, systemDateTime1.Minute, systemDateTime1.Second, systemDateTime1.Millisecond, System.DateTimeKind.Local);
        systemDateTime2 = systemDateTime2.ToUniversalTime();
        return systemDateTime2.ToString(timestampFormat, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIsoUtc(System.DateTime value)
    {
        return value.ToUniversalTime().ToString(timestampFormat, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string ToLocalUtcString(System.DateTime value)
    {
        // The kind is forced to Local, so even a Utc input is shifted as if it were local time.
        System.DateTime localTime = new System.DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond, System.DateTimeKind.Local);
        DateTime universalTime = localTime.ToUniversalTime();
        return universalTime.ToString(ResourceLoader.LookupString(41884), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static System.DateTime ParseExactLocal(string text)
    {
        return System.DateTime.ParseExact(text, ResourceLoader.LookupString(41549), System.Globalization.CultureInfo.InvariantCulture).ToLocalTime();
    }

    public static string FormatUtcStamp(System.DateTime value)
    {
        return value.ToUniversalTime().ToString(ResourceLoader.LookupString(41519), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static System.DateTime FromUnixSeconds(double seconds)
    {
        // Seconds count from the UTC epoch; 3600 gives one hour past it in UTC, which is then
        // converted to local time.
        DateTime unixEpochTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        unixEpochTime = unixEpochTime.AddSeconds(seconds);
        return unixEpochTime.ToLocalTime();
    }
}

/// <summary>
/// Writes dates as UTC text with millisecond precision and a trailing Z, and gives an empty string
/// for a missing nullable date.
/// </summary>
internal static class DateTimeExtensions
{
    public static string 
    ToUtcString(this global::System.DateTime value)
    {
        // ToUniversalTime treats a date of Unspecified kind as local time before converting it.
        return 
        value.ToUniversalTime().ToString
        (
            "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'"
            , 
            global::System.Globalization.CultureInfo.
            InvariantCulture
        );
    }
    public static string
    ToUtcStringOrEmpty(this global::System.DateTime? value)
    {
        if (value.HasValue == false)
        {
            return global::System.String.Empty;
        }
        return value.Value.ToUtcString();
    }
}

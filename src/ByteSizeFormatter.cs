/// <summary>
/// Turns a byte count into a short text using binary units, where each unit is 1024 times the one
/// before. The exact form adds the full count with commas between groups of three digits, built by
/// reversing the digits, batching them in threes and reversing back.
/// </summary>
public static class ByteSizeFormatter
{
    private static readonly long 
    kilobyte;
    private static readonly long
    megabyte;
    private static readonly long 
    gigabyte;
    private static readonly long 
    terabyte;
    /// <summary>
    /// Each unit is built from the one before, so terabyte is 1024 to the fourth power,
    /// 1,099,511,627,776, which still fits in a long.
    /// </summary>
    static ByteSizeFormatter()
    {
        kilobyte = 1024L;
        megabyte = kilobyte * 1024L;
        gigabyte = megabyte * 1024L;
        terabyte = gigabyte * 1024L;
    }
    private static float 
    ToKilobytes(long bytes)
    {
        return (float)bytes / kilobyte;
    }
    private static float
    ToMegabytes(long bytes)
    {
        return (float)bytes / megabyte;
    }
    private static float
    ToGigabytes(long bytes)
    {
        return (float)bytes / gigabyte;
    }
    private static float
    ToTerabytes(long bytes)
    {
        return (float)bytes / terabyte;
    }
    public static string
    FormatBytes(long bytes)
    {
        // The checks run from the smallest unit up, so the first bound the count is under picks
        // the unit; negative counts also land here and print as plain bytes.
        if (bytes < kilobyte)
        {
            return string.Format
            (
                "{0} B"
                , 
                bytes
            );
        }
        if (bytes < megabyte)
        {
            // Example: 1536 bytes is at least 1024 and under 1048576, so it prints 1536 / 1024 =
            // 1.5 followed by KB.
            return string.Format
            (
                "{0} KB"
                , 
                ToKilobytes(bytes)
            );
        }
        if (bytes < gigabyte)
        {
            return string.Format
            (
                "{0} MB"
                , 
                ToMegabytes(bytes)
            );
        }
        if (bytes < terabyte)
        {
            return string.Format
            (
                "{0} GB"
                , 
                ToGigabytes(bytes)
            );
        }
        // Counts from one terabyte up stay in TB, so very large counts give large TB numbers
        // rather than a bigger unit.
        return string.Format
        (
            "{0} TB"
            , 
            ToTerabytes(bytes)
        );
    }
    public static string
    FormatBytesExact(long bytes)
    {
        // Example: 2048 gives "2 KB (2,048)".
        return FormatBytes(bytes) + " (" + GroupDigits(bytes) + ")";
    }
    private static string 
    GroupDigits(long bytes)
    {
        // Example: 1234567 reversed is "7654321", batched into "765", "432" and "1", each reversed
        // to "567", "234" and "1", and the batch order reversed before joining gives "1,234,567".
        return 
        global::System.String.Join
        (
            ","
            , 
            global::System.Linq.Enumerable.Reverse
            (
                global::System.Linq.Enumerable.Select
                (
                    global::System.Linq.Enumerable.Reverse
                    (
                        bytes.ToString()
                    ).
                    Batch(3)
                    , 
                    group => global::System.String.Join
                    (
                        null
                        , 
                        global::System.Linq.Enumerable.Reverse(group)
                    )
                )
            )
        );
    }
}

/// <summary>
/// Where an error goes that can be neither shown nor logged (the log writer itself failed).
/// </summary>
internal static class ErrorLog
{
    public static void IgnoreException(System.Exception e)
    {
        System.Diagnostics.Trace.WriteLine(e);
    }
}

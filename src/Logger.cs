/// <summary>
/// Console output that jobs finishing on the pool threads have written.
/// </summary>
internal static class Logger
{
    /// <summary>
    /// Flushes what has been written so far.
    /// </summary>
    public static void a()
    {
        System.Console.Out.Flush();
    }
}

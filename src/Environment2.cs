/// <summary>
/// Facts about the process's console.
/// </summary>
internal static class Environment2
{
    /// <summary>
    /// True when output goes to a file or pipe, where a redrawn status line has no place.
    /// </summary>
    public static bool cu_
    {
        get
        {
            return System.Console.IsOutputRedirected;
        }
    }
}

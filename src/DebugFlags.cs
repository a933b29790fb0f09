/// <summary>
/// Debug switches of the build; nothing sets them, so they stay off.
/// </summary>
internal static class DebugFlags
{
    public static readonly bool IsEnabled = false;

    public static readonly bool IsDebug = false;

    public static readonly bool dt_ = false;
}

/// <summary>
/// Debug switches of the build; nothing sets them, so they stay off.
/// </summary>
internal static class DebugFlags
{
    public static readonly bool IsEnabled = false;

    public static readonly bool IsDebug = false;

    public static readonly bool SuppressNotice = false;

    /// <summary>
    /// The two texts the update check reports of this build; nothing sets them.
    /// </summary>
    public static readonly Texts BuildTexts = new Texts();

    internal sealed class Texts
    {
        public string i;

        public string f;
    }
}

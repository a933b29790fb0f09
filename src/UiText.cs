/// <summary>
/// Supplies UI strings from resources. Title depends on whether NativeFileApi is available,
/// UserAgent appends one of two suffixes chosen by DebugFlags.IsDebug, and HelpUrl is fixed.
/// </summary>
internal static class UiText {
    public static string Title {
        get {
            if (!NativeFileApi.IsAvailable()) {
                return ResourceLoader.LookupString(40299);
            }
            return ResourceLoader.LookupString(40286);
        }
    }
    public static string UserAgent {
        get {
            return ResourceLoader.LookupString(40270) + (DebugFlags.IsDebug ? ResourceLoader.LookupString(36183) : ResourceLoader.LookupString(36524));
        }
    }
    public static string HelpUrl {
        get {
            return ResourceLoader.LookupString(36179);
        }
    }
}

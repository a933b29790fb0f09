using System;

/// <summary>
/// Stand-in for the sign-in service that turns a token profile of the shared config file into
/// keys: the service is not rebuilt here, so a token profile is recognised but never signs in.
/// </summary>
internal static class AccountLoader
{
    public static bool HasSetting(ISettings settings, string profileName)
    {
        return !string.IsNullOrEmpty(settings.GetValue(profileName, "sso_start_url"));
    }

    public static bool TryAcquireToken(ISettings settings, string profileName, out ServerStatus status, ProxyOptions options)
    {
        status = null;
        return false;
    }
}

internal sealed class ServerStatus
{
    public string Message;

    public string Link;

    public string Owner;

    public DateTime ExpiresAt;
}

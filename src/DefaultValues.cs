/// <summary>
/// Values sent when the user gives none.
/// </summary>
internal static class DefaultValues
{
    public static string GetContentType(string key)
    {
        return System.Web.MimeMapping.GetMimeMapping(key ?? string.Empty);
    }
}

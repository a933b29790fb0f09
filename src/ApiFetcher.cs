/// <summary>
/// Adds a fixed API prefix in front of every JSON path.
/// </summary>
internal abstract class ApiFetcher : WebFetcher
{
    private static readonly string apiPath = ResourceLoader.LookupString(57624);

    /// <summary>
    /// Hides rather than overrides the base method, so the prefix applies only when called through
    /// this type.
    /// </summary>
    protected string DownloadJson(string path)
    {
        return base.DownloadJson(apiPath + path);
    }
}

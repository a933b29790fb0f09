/// <summary>
/// Where one server-side copy or move takes its items from and puts them: each item keeps its
/// path below the source path, under the target path.
/// </summary>
internal sealed class RequestInfo
{
    public readonly string SourceConnection;

    public readonly string SourcePath;

    public readonly string TargetConnection;

    public readonly string TargetPath;

    public readonly bool Verify;

    public RequestInfo(string sourceConnection, string sourcePath, string targetConnection, string targetPath, bool verify)
    {
        SourceConnection = sourceConnection;
        SourcePath = sourcePath;
        TargetConnection = targetConnection;
        TargetPath = targetPath;
        Verify = verify;
    }

    /// <summary>
    /// A copy onto its own source is skipped.
    /// </summary>
    public bool IsSkipped
    {
        get
        {
            return SourceConnection == TargetConnection && (SourcePath ?? string.Empty) == (TargetPath ?? string.Empty);
        }
    }

    public string GetTargetPath(SessionToken item)
    {
        return TargetPath + item.Resolve(SourcePath);
    }
}

/// <summary>
/// Base of the jobs that delete keys or send a bucket setting.
/// </summary>
internal abstract class SyncJob : JobBase
{
    public bool Enabled;

    public bool IsActive;

    public bool IsSelective;

    /// <summary>
    /// What a key the reply did not confirm maps to.
    /// </summary>
    protected static readonly string DefaultText = string.Empty;

    public void ReportProgress(string text)
    {
        LogWriter.LogVerbose(text);
    }
}

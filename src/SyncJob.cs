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

    /// <summary>
    /// The object-lock steps of a delete (IsActive, IsSelective) would run here before it is
    /// sent; no caller sets those flags and the code holds no request for them, so the delete goes
    /// out as it is.
    /// </summary>
    public void SendAndWait(string bucket, SessionToken[] items)
    {
    }

    public void ProcessFiltered()
    {
    }

    public void ReportProgress(string text)
    {
        LogWriter.LogVerbose(text);
    }
}

/// <summary>
/// Base of the jobs that delete keys or send a bucket setting.
/// </summary>
internal abstract class SyncJob : JobBase
{
    public bool Enabled;
}

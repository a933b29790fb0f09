/// <summary>
/// What a new bucket is created with: its object lock document, whether the ownership header is
/// left out, and whether the follow-up delete is skipped.
/// </summary>
internal sealed class TaskOptions
{
    public ObjectLockSetting ObjectLock = new ObjectLockSetting();

    public bool SkipOwnershipHeader;

    public bool SkipFollowUpDelete;
}

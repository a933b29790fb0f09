/// <summary>
/// Writes an unset AuthInfo to the bucket.
/// </summary>
internal sealed class ExistenceCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(80296) + bs_;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        // An AuthInfo built from false and two nulls is the unset form.
        al(new AuthInfo(false, null, null).ToMarkup());

        ax(ResourceLoader.LookupString(79971) + bs_);
    }
}

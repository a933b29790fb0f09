internal sealed class SaveFlagsTask : JobBase
{
    private readonly FeatureFlags flags;
    protected override string Label() {
        return ResourceLoader.LookupString(43506) + bs_;
    }

    /// <summary>
    /// Sends the serialized flags first and updates the cache only after the call returns without
    /// throwing.
    /// </summary>
    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }

        aw();
        al(flags.Describe(), null);
        hn.b.f(ha, bs_, flags);
        ax(ResourceLoader.LookupString(43455) + bs_);
    }
}

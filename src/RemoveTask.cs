internal sealed class RemoveTask : JobBase {
    protected override string Label() {
        return ResourceLoader.LookupString(41909) + bs_;
    }

    /// <summary>
    /// Does nothing when bd_ is set; otherwise the remote call runs before the cached entry is
    /// dropped.
    /// </summary>
    public override void Execute() {
        if (IsCancelled) {
            return;
        }

        aw();
        ak(null);
        hm.b.g(ha, bs_);
        ax(ResourceLoader.LookupString(41867) + bs_);
    }
}

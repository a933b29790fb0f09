internal sealed class DownloadFlagsTask : JobBase
{
    protected override string Label() {
        return ResourceLoader.LookupString(52741) + bs_;
    }

    public FeatureFlags Result = new FeatureFlags();

    /// <summary>
    /// Stores the bucket name before g is called, so later steps see it.
    /// </summary>
    public DownloadFlagsTask(string bucketName)
    {
        bs_ = bucketName;
        g(ResourceLoader.LookupString(52902));
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }

        aw();
        // A WebException is logged first, then swallowed only when hb equals one fixed code; in
        // that case Result keeps its all-false defaults and is still cached.
        try {
            Result = FeatureFlags.ParseText(aj(null, null));
        } catch (System.Net.WebException e) {
            an(e);
            if (hb != ResourceLoader.LookupString(52884)) {
                throw;
            }
        }
        hn.b.f(ha, bs_, Result);
        ax(ResourceLoader.LookupString(52593) + bs_);
    }
}

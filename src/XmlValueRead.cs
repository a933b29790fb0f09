/// <summary>
/// Reads one bucket value, preferring the cached copy in hp and filling the cache on a miss.
/// </summary>
internal sealed class XmlValueRead : JobBase
{
    public string Value { get; private set; }

    protected override string Label() => ResourceLoader.LookupString(55326) + bs_;

    public XmlValueRead(string bucketName)
    {
        bs_ = bucketName;

        g(ResourceLoader.LookupString(55304));
    }

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        // The cache is checked first, so a cached value is never re-fetched.
        Value = hp.b.Lookup(ha, bs_) != null
            ? hp.b.Lookup(ha, bs_)
            : XmlLoader.Load(aj()).InnerText;

        // A null or empty read falls back to the account's default bucket.
        if (string.IsNullOrEmpty(Value))
        {
            Value = ha.PrimaryEndpoint.BucketName;
        }

        // The value cached is the one after the default fallback but before the substitution
        // below.
        if (hp.b.Lookup(ha, bs_) == null)
        {
            hp.b.f(ha, bs_, Value);
        }

        // One looked-up value is swapped for another only in the reported Value, never in the
        // cache.
        if (ResourceLoader.LookupString(55514) == Value)
        {
            Value = ResourceLoader.LookupString(55503);
        }

        ax(ResourceLoader.LookupString(55477) + bs_ + ResourceLoader.LookupString(55427) + Value + ResourceLoader.LookupString(54878));
    }
}

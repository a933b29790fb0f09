/// <summary>
/// Reads one bucket value, preferring the cached copy in RegionCache and filling the cache on a miss.
/// </summary>
internal sealed class XmlValueRead : JobBase
{
    public string Value { get; private set; }

    protected override string Label() => ResourceLoader.LookupString(55326) + BucketName;

    public XmlValueRead(string bucketName)
    {
        BucketName = bucketName;

        SetSubresource(ResourceLoader.LookupString(55304));
    }

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        // The cache is checked before any read. A non-null cached entry, even an empty one, skips
        // the read, and an empty value then falls back below.
        Value = RegionCache.Instance.Lookup(Account, BucketName) != null
            ? RegionCache.Instance.Lookup(Account, BucketName)
            : XmlLoader.Load(GetText()).InnerText;

        if (string.IsNullOrEmpty(Value))
        {
            // Used when neither the cache nor the read produced a value.
            Value = Account.PrimaryEndpoint.BucketName;
        }

        // Only a missing cache entry is stored. The stored value is taken before the substitution
        // below, so the cache keeps the unsubstituted text and every later run repeats the
        // substitution.
        if (RegionCache.Instance.Lookup(Account, BucketName) == null)
        {
            RegionCache.Instance.Store(Account, BucketName, Value);
        }

        if (ResourceLoader.LookupString(55514) == Value)
        {
            Value = ResourceLoader.LookupString(55503);
        }

        LogSummary(ResourceLoader.LookupString(55477) + BucketName + ResourceLoader.LookupString(55427) + Value + ResourceLoader.LookupString(54878));
    }
}

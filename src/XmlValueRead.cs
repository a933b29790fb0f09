/// <summary>
/// Reads one bucket value, preferring the cached copy in Host.Sdb and filling the cache on a miss.
/// </summary>
internal sealed class XmlValueRead : JobBase
{
    public string Value { get; private set; }

    protected override string Label() => ResourceLoader.LookupString(55326) + BucketName;

    public XmlValueRead(string bucketName)
    {
        BucketName = bucketName;

        SetResource(ResourceLoader.LookupString(55304));
    }

    public override void Execute()
    {
        if (WasFailed) return;

        FillRequest();

        // The cache is checked first, so a cached value is never re-fetched.
        Value = Host.Sdb.ContainsS(Instance, BucketName)
            ? Host.Sdb.GetValue(Instance, BucketName)
            : XmlLoader.Load(GetResponse()).InnerText;

        // A null or empty read falls back to the account's default bucket.
        if (string.IsNullOrEmpty(Value))
        {
            Value = Instance.Account.DefaultBucket;
        }

        // The value cached is the one after the default fallback but before the substitution
        // below.
        if (!Host.Sdb.ContainsS(Instance, BucketName))
        {
            Host.Sdb.SetValue(Instance, BucketName, Value);
        }

        // One looked-up value is swapped for another only in the reported Value, never in the
        // cache.
        if (ResourceLoader.LookupString(55514) == Value)
        {
            Value = ResourceLoader.LookupString(55503);
        }

        AddInfo(ResourceLoader.LookupString(55477) + BucketName + ResourceLoader.LookupString(55427) + Value + ResourceLoader.LookupString(54878));
    }
}

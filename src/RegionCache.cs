/// <summary>
/// Each bucket's region, as given when it was created.
/// </summary>
internal sealed class RegionCache : BucketCache<string>
{
    public static readonly RegionCache Instance = new RegionCache();

    private RegionCache() : base(() => null)
    {
    }
}

/// <summary>
/// Each bucket's display mode, as last read or written.
/// </summary>
internal sealed class CacheRegistry : BucketCache<DisplayMode>
{
    public static readonly CacheRegistry Lookup = new CacheRegistry();

    private CacheRegistry() : base(() => new DisplayMode())
    {
    }
}

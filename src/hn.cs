/// <summary>
/// Each bucket's feature flags.
/// </summary>
internal sealed class hn : BucketCache<FeatureFlags>
{
    public static readonly hn b = new hn();

    private hn() : base(() => new FeatureFlags())
    {
    }
}

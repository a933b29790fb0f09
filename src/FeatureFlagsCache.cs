/// <summary>
/// Each bucket's feature flags.
/// </summary>
internal sealed class FeatureFlagsCache : BucketCache<FeatureFlags>
{
    public static readonly FeatureFlagsCache Instance = new FeatureFlagsCache();

    private FeatureFlagsCache() : base(() => new FeatureFlags())
    {
    }
}

/// <summary>
/// Each bucket's object ownership level; 3 is LevelTable's unknown level.
/// </summary>
internal sealed class OwnershipLevelCache : BucketCache<int>
{
    public static readonly OwnershipLevelCache Instance = new OwnershipLevelCache();

    private OwnershipLevelCache() : base(() => 3)
    {
    }
}

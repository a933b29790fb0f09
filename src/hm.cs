/// <summary>
/// Each bucket's object ownership level; 3 is LevelTable's unknown level.
/// </summary>
internal sealed class hm : BucketCache<int>
{
    public static readonly hm b = new hm();

    private hm() : base(() => 3)
    {
    }
}

/// <summary>
/// Each bucket's choice; 2 is ChoiceSetting's default.
/// </summary>
internal sealed class ht : BucketCache<int>
{
    public static readonly ht b = new ht();

    private ht() : base(() => 2)
    {
    }
}

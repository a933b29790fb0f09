/// <summary>
/// Each bucket's choice; 2 is ChoiceSetting's default.
/// </summary>
internal sealed class ChoiceCache : BucketCache<int>
{
    public static readonly ChoiceCache Instance = new ChoiceCache();

    private ChoiceCache() : base(() => 2)
    {
    }
}

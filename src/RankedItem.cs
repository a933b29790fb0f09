/// <summary>
/// A listed version with its number among the versions of its key, the oldest being 1.
/// </summary>
internal sealed class RankedItem
{
    public readonly ConfigSource Item;

    public readonly int Rank;

    public RankedItem(ConfigSource item, int rank)
    {
        Item = item;
        Rank = rank;
    }
}

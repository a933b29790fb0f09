/// <summary>
/// Each bucket's object lock document.
/// </summary>
internal sealed class ItemLoader : BucketCache<iz>
{
    public static readonly ItemLoader b = new ItemLoader();

    private ItemLoader() : base(() => new iz())
    {
    }
}

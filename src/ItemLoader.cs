/// <summary>
/// Each bucket's object lock document.
/// </summary>
internal sealed class ItemLoader : BucketCache<ObjectLockSetting>
{
    public static readonly ItemLoader Instance = new ItemLoader();

    private ItemLoader() : base(() => new ObjectLockSetting())
    {
    }
}

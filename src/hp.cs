/// <summary>
/// Each bucket's region, as given when it was created.
/// </summary>
internal sealed class hp : BucketCache<string>
{
    public static readonly hp b = new hp();

    private hp() : base(() => null)
    {
    }
}

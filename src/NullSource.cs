/// <summary>
/// A FileTask whose label is null and whose Reset does nothing.
/// </summary>
internal sealed class NullSource : FileTask
{
    protected override string Label()
    {
        return null;
    }

    public override void Reset()
    {
    }
}

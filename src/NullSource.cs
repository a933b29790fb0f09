internal sealed class NullSource : FileTask
{
    protected override string GetDisplayName()
    {
        return null;
    }

    public override void Reset()
    {
    }
}

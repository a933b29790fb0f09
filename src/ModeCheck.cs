/// <summary>
/// Sends the request without reading a body.
/// </summary>
internal sealed class ModeCheck : JobBase
{
    protected override string Label() => ResourceLoader.LookupString(56311) + BucketName;

    public override void Execute()
    {
        if (WasFailed) return;

        FillRequest();

        SendRequest();

        AddInfo(ResourceLoader.LookupString(56285) + BucketName);
    }
}

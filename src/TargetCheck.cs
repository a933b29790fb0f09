internal sealed class TargetCheck : JobBase
{
    private readonly string _target;

    protected override string Label() => ResourceLoader.LookupString(51121) + BucketName;

    public override void Execute()
    {
        if (WasFailed) return;

        FillRequest();

        // Writes _target as the whole body.
        PutContent(_target);

        AddInfo(ResourceLoader.LookupString(51079) + BucketName);
    }
}

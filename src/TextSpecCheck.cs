internal sealed class TextSpecCheck : JobBase
{
    private readonly ItemSpec _spec;

    protected override string Label() => ResourceLoader.LookupString(56366) + BucketName;

    public override void Execute()
    {
        if (WasFailed) return;

        FillRequest();

        // _spec must be non-null.
        PutContent(_spec.Render());

        AddInfo(ResourceLoader.LookupString(56557) + BucketName);
    }
}

internal sealed class PairCheck : JobBase
{
    public EntryList Pair;

    protected override string Label() => ResourceLoader.LookupString(55606) + BucketName;

    public override void Execute()
    {
        if (WasFailed) return;

        FillRequest();

        // Pair must be set before Execute.
        PutContent(Pair.ToMarkup());

        AddInfo(ResourceLoader.LookupString(55558) + BucketName);
    }
}

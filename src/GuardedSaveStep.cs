internal sealed partial class GuardedSaveStep : TransferJobBase
{
    public bool IsSaved
    {
        get
        {
            return this.saved;
        }
    }

    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(64791), SourcePath2, ResourceLoader.LookupString(71421), BucketName);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        base.Execute();
        LogSummary(string.Concat(ResourceLoader.LookupString(71384), SourcePath2, ResourceLoader.LookupString(71331), BucketName));
    }

    protected override void ReportEntries()
    {
        if (IsSaved)
        {
            base.ReportEntries();
        }
    }

    protected override void CheckStatus()
    {
        EnumerableExtensions.ForEach<HttpHeader>(this.headers, header => this.SetHeader(header.Name, header.Value));
    }
}

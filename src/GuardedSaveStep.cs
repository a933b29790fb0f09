internal sealed partial class GuardedSaveStep : TransferJobBase
{
    public bool IsSaved
    {
        get
        {
            return this.saved;
        }
    }

    protected override string GetStateError()
    {
        return string.Concat(ResourceLoader.LookupString(64791), SourceName, ResourceLoader.LookupString(71421), TargetName);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        base.Execute();
        ReportResult(string.Concat(ResourceLoader.LookupString(71384), SourceName, ResourceLoader.LookupString(71331), TargetName));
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
        EnumerableExtensions.ForEach<HttpHeader>(this.headers, header => this.AddHeader(header));
    }
}

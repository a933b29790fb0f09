internal sealed partial class NamedValueStep : TransferJobBase
{
    protected override string GetStateError()
    {
        return string.Concat(new string[]
        {
            ResourceLoader.LookupString(67680), Name,
            ResourceLoader.LookupString(80138), SourceName,
            ResourceLoader.LookupString(80377), TargetName
        });
    }

    public string Name
    {
        get
        {
            return this.name;
        }
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        base.Execute();
        ReportResult(string.Concat(new string[]
        {
            ResourceLoader.LookupString(80359), Name,
            ResourceLoader.LookupString(80349), SourceName,
            ResourceLoader.LookupString(80027), TargetName
        }));
    }

    protected override void CheckStatus()
    {
        AddEntry(ResourceLoader.LookupString(77418), Name);
    }
}

internal sealed partial class NamedValueStep : TransferJobBase
{
    protected override string Label()
    {
        return string.Concat(new string[]
        {
            ResourceLoader.LookupString(67680), Name,
            ResourceLoader.LookupString(80138), SourcePath2,
            ResourceLoader.LookupString(80377), BucketName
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
        LogSummary(string.Concat(new string[]
        {
            ResourceLoader.LookupString(80359), Name,
            ResourceLoader.LookupString(80349), SourcePath2,
            ResourceLoader.LookupString(80027), BucketName
        }));
    }

    protected override void CheckStatus()
    {
        SetHeader(ResourceLoader.LookupString(77418), Name);
    }
}

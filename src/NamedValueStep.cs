internal sealed partial class NamedValueStep : TransferJobBase
{
    protected override string Label()
    {
        return string.Concat(new string[]
        {
            ResourceLoader.LookupString(67680), Name,
            ResourceLoader.LookupString(80138), SourcePath2,
            ResourceLoader.LookupString(80377), bs_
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
        ax(string.Concat(new string[]
        {
            ResourceLoader.LookupString(80359), Name,
            ResourceLoader.LookupString(80349), SourcePath2,
            ResourceLoader.LookupString(80027), bs_
        }));
    }

    protected override void CheckStatus()
    {
        SetHeader(ResourceLoader.LookupString(77418), Name);
    }
}

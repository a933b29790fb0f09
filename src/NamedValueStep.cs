internal sealed partial class NamedValueStep : TransferJobBase
{
    protected override string Label()
    {
        return string.Concat(new string[]
        {
            ResourceLoader.LookupString(67680), Name,
            ResourceLoader.LookupString(80138), SourceName,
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
            ResourceLoader.LookupString(80349), SourceName,
            ResourceLoader.LookupString(80027), bs_
        }));
    }

    protected override void CheckStatus()
    {
        AddEntry(ResourceLoader.LookupString(77418), Name);
    }
}

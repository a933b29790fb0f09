internal sealed partial class ColorStep : ServiceRequest
{
    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(58781), this.option, ResourceLoader.LookupString(58437), this.name);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        SetParameter(ResourceLoader.LookupString(58399), this.option);
        SetParameter(ResourceLoader.LookupString(58373), this.name);
        GetText(null, null);
        LogSummary(string.Concat(ResourceLoader.LookupString(58441), this.option, ResourceLoader.LookupString(58411), this.name));
    }
}

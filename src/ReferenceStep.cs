internal sealed partial class ReferenceStep : ServiceRequest
{
    private ItemSummary Summary
    {
        set
        {
            this.summary = value;
        }
    }

    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(60893), this.name);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        SetParameter(ResourceLoader.LookupString(60846), this.name);
        Summary = ItemInfoResult.Parse(GetText(null, null)).Summary;
    }
}

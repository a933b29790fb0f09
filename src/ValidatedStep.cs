internal sealed partial class ValidatedStep : ServiceRequest
{
    protected override string BuildDescription()
    {
        return string.Concat(new string[]
        {
            ResourceLoader.LookupString(61219), this.name,
            ResourceLoader.LookupString(61422), this.firstOption,
            ResourceLoader.LookupString(61395), this.secondOption
        });
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        PrepareRequest();
        SetParameter(ResourceLoader.LookupString(61373), this.name);
        if (!string.IsNullOrEmpty(this.firstOption))
        {
            SetParameter(ResourceLoader.LookupString(61346), this.firstOption);
        }
        if (!string.IsNullOrEmpty(this.secondOption))
        {
            SetParameter(ResourceLoader.LookupString(61334), this.secondOption);
        }
        ItemDetailDocument document = ItemDetailDocument.Parse(GetResponse(null, null));
        ReportResult(string.Format(ResourceLoader.LookupString(61342), document.Detail));
    }
}

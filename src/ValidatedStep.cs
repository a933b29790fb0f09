internal sealed partial class ValidatedStep : ServiceRequest
{
    protected override string Label()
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
        aw();
        SetParameter(ResourceLoader.LookupString(61373), this.name);
        if (!string.IsNullOrEmpty(this.firstOption))
        {
            SetParameter(ResourceLoader.LookupString(61346), this.firstOption);
        }
        if (!string.IsNullOrEmpty(this.secondOption))
        {
            SetParameter(ResourceLoader.LookupString(61334), this.secondOption);
        }
        ItemDetailDocument document = ItemDetailDocument.Parse(aj(null, null));
        ax(string.Format(ResourceLoader.LookupString(61342), document.Detail));
    }
}

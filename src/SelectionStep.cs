internal sealed partial class SelectionStep : ServiceRequest
{
    public string RequestPath
    {
        get
        {
            return this.path;
        }
    }

    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(64296), RequestPath, ResourceLoader.LookupString(61615), this.selection);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        aw();
        SetParameter(ResourceLoader.LookupString(61310), RequestPath);
        SetParameter(ResourceLoader.LookupString(61591), this.selection);
        SingleItemDocument document = SingleItemDocument.Parse(aj(null, null));
        ax(string.Format(ResourceLoader.LookupString(61584), document.Item));
    }
}

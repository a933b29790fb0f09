using System.Collections.Generic;

internal sealed partial class ListStep : ServiceRequest
{
    public LinkEntry[] RequestPath
    {
        get
        {
            return this.links;
        }
        private set
        {
            this.links = value;
        }
    }

    protected override string Label()
    {
        return string.Concat(ResourceLoader.LookupString(59089), this.name);
    }

    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }
        Begin();
        SetParameter(ResourceLoader.LookupString(58737), this.name);
        List<LinkEntry> collected = new List<LinkEntry>();
        ItemDocument document = new ItemDocument();
        do
        {
            if (!string.IsNullOrEmpty(document.Description))
            {
                SetParameter(ResourceLoader.LookupString(58721), document.Description);
            }
            else
            {
                RemoveParameter(ResourceLoader.LookupString(58721));
            }
            document = ItemDocument.Load(GetText(-1, null));
            collected.AddRange(document.Items);
            if (!document.Enabled)
            {
                break;
            }
        }
        while (!IsStopping);
        RequestPath = collected.ToArray();
        LogSummary(string.Format(ResourceLoader.LookupString(58728), RequestPath.Length, this.name));
    }
}

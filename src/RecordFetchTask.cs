/// <summary>
/// Collects every record across all pages of a paged listing.
/// </summary>
internal sealed class RecordFetchTask : ServiceRequest
{

    public RecordItem[] RequestPath
    {
        get{return records;}

        private set{this.records = value;}
    }
    private RecordItem[] records = new RecordItem[0];

    protected override string Label()
    {
        return ResourceLoader.LookupString(71916);
    }

    public RecordFetchTask() : base(ResourceLoader.LookupString(71896))
    {
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
        	// The first page object has no cursor, so the first request goes out without one.
        	System.Collections.Generic.List<RecordItem> list = new System.Collections.Generic.List<RecordItem>();
        	RecordList page = new RecordList();
        	do
        	{
        		// Later requests carry the cursor from the previous page so the service returns
        		// the next page.
        		if(string.IsNullOrEmpty(page.Cursor) == false)
        		{
         			SetParameter(ResourceLoader.LookupString(71031), page.Cursor);
         		}

   		        page = RecordList.Load(GetText(-1, null));
        		list.AddRange(page.Entries);
        	}
        	while(page.HasMore && IsStopping == false);

   		    RequestPath = list.ToArray();
        	LogSummary(string.Format(ResourceLoader.LookupString(71038), RequestPath.Length));
		}
	}
}

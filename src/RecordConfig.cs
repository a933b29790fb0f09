/// <summary>
/// Wraps a single record read from a reply.
/// </summary>
internal sealed class RecordConfig
{
    private RecordItem record;
    public RecordItem Record
    {
        get{return record;}

        private set{record = value;}
    }

    public static RecordConfig Load(string xml)
    {
        System.Xml.XmlElement root = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(70922)];
		// A missing root child leaves Record null.
		if(root != null)
		{
			return new RecordConfig
			{
            	Record = RecordItem.Parse(root[ResourceLoader.LookupString(71141)])
			};
		}
		return new RecordConfig();
	}
}

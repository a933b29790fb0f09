/// <summary>
/// One page of a paged listing: its entries, whether more pages follow, and the cursor for the next
/// page.
/// </summary>
internal sealed class RecordList
{

    public static RecordList Load(string xml)
    {
        System.Xml.XmlElement root = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(71747)];
		// A missing root child gives an empty page with HasMore false, which ends any paging loop.
		if(root != null)
		{
			return new RecordList
			{
            	Entries = XmlExtensions.GetChildList<RecordItem>(root, ResourceLoader.LookupString(71927), node => RecordItem.Parse(node)),
            	HasMore = XmlExtensions.GetChildBool(root, ResourceLoader.LookupString(71921)),
            	Cursor = (root[ResourceLoader.LookupString(71909)] == null ? null : root[ResourceLoader.LookupString(71909)].InnerText)
			};
		}
		return new RecordList();
	}
    public string Cursor;
    public bool HasMore;
    public RecordItem[] Entries = new RecordItem[0];
}

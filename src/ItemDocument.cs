/// <summary>
/// Parsed form of a reply that carries a list of link entries, an enabled flag and a description;
/// every field keeps its default when the expected root child is absent.
/// </summary>
internal sealed class ItemDocument
{
    public LinkEntry[] Items
    {
        get{return items;}

        private set{this.items = value;}
    }
    public bool Enabled;
    public string Description;

    public static ItemDocument Load(string xml)
    {
        System.Xml.XmlElement root = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(59376)];
		// A missing root child yields an empty document with a zero-length Items array, not null.
		if(root != null)
		{
			return new ItemDocument
			{
            	Items = XmlExtensions.GetChildList<LinkEntry>(root, ResourceLoader.LookupString(59336), node => LinkEntry.FromXml(node)),
            	Enabled = XmlExtensions.GetChildBool(root, ResourceLoader.LookupString(59292)),
            	Description = (root[ResourceLoader.LookupString(70497)] == null ? null : root[ResourceLoader.LookupString(70497)].InnerText)
			};
		}
		return new ItemDocument();
	}
    /// <summary>
    /// Starts empty so callers can enumerate Items without a null check.
    /// </summary>
    private LinkEntry[] items = new LinkEntry[0];
}

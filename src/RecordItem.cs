/// <summary>
/// One record from a listing reply.
/// </summary>
internal sealed class RecordItem
{

    private string title;
    public string Title
    {
        get{return title;}
        // Titles are clipped to 64 characters: a 100-character title keeps its first 64, while
        // null or shorter values pass through unchanged.
        set{this.title = value != null && value.Length > 64 ? value.Substring(0, 64) : value;}
    }
    public string Id;
    public string Category;
    public string Flags;
    public string Summary;

    public static RecordItem Parse(System.Xml.XmlNode node)
    {
        return new RecordItem
        {
            Id = (node[ResourceLoader.LookupString(72183)] == null ? null : node[ResourceLoader.LookupString(72183)].InnerText),
            Category = (node[ResourceLoader.LookupString(72158)] == null ? null : node[ResourceLoader.LookupString(72158)].InnerText),
            Title = (node[ResourceLoader.LookupString(72112)] == null ? null : node[ResourceLoader.LookupString(72112)].InnerText),
            Flags = XmlExtensions.GetChildText(node, ResourceLoader.LookupString(72103)),
            Created = XmlExtensions.GetChildDateTime(node, ResourceLoader.LookupString(72092)),
            Summary = (node[ResourceLoader.LookupString(72067)] == null ? null : node[ResourceLoader.LookupString(72067)].InnerText)
        };
    }

    public override string ToString()
    {
        return string.Format(ResourceLoader.LookupString(72074), Title, Id, Category, Summary, Created);
    }
    /// <summary>
    /// MinValue stands for "no creation date" until Parse sets it.
    /// </summary>
    public System.DateTime Created = System.DateTime.MinValue;
}

/// <summary>
/// A key, value and kind triple read from one node.
/// </summary>
internal sealed class LinkInfo
{
    public string Key;
    public string Value;
    public string Kind;

    public static LinkInfo Parse(System.Xml.XmlNode node)
    {
        return new LinkInfo
        {
            Key = (node[ResourceLoader.LookupString(72169)] == null ? null : node[ResourceLoader.LookupString(72169)].InnerText),
            Value = (node[ResourceLoader.LookupString(72154)] == null ? null : node[ResourceLoader.LookupString(72154)].InnerText),
            Kind = XmlExtensions.GetChildText(node, ResourceLoader.LookupString(72129))
        };
    }

    public override string ToString()
    {
        // Joins the three fields with the same separator between each.
        return Key + ResourceLoader.LookupString(72121) + Value + ResourceLoader.LookupString(72121) + Kind;
    }
}

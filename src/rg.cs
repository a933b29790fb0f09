using System.Xml;

/// <summary>
/// One configuration item of a bucket listing, kept as the element it was read from.
/// </summary>
internal sealed class rg
{
    private string xml;

    private string id;

    /// <summary>
    /// The item's element as a document of its own, the body that saves it.
    /// </summary>
    public string a()
    {
        return this.xml;
    }

    public string c()
    {
        return this.id;
    }

    public static rg b(XmlNode node)
    {
        XmlElement idElement = node[ResourceLoader.LookupString(97112)];
        return new rg
        {
            xml = node.OuterXml,
            id = (idElement != null) ? idElement.InnerText : null
        };
    }
}

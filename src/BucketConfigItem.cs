using System.Xml;

/// <summary>
/// One configuration item of a bucket listing, kept as the element it was read from.
/// </summary>
internal sealed class BucketConfigItem
{
    private string xml;

    private string id;

    /// <summary>
    /// The item's element as a document of its own, the body that saves it.
    /// </summary>
    public string GetXml()
    {
        return this.xml;
    }

    public string GetId()
    {
        return this.id;
    }

    public static BucketConfigItem FromXml(XmlNode node)
    {
        XmlElement idElement = node[ResourceLoader.LookupString(97112)];
        return new BucketConfigItem
        {
            xml = node.OuterXml,
            id = (idElement != null) ? idElement.InnerText : null
        };
    }
}

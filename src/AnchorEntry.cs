internal sealed class AnchorEntry
{
    public string Href;

    public bool IsExternal;

    /// <summary>
    /// A missing reference leaves Href null; a missing flag reads as false.
    /// </summary>
    public static AnchorEntry FromXml(System.Xml.XmlNode node)
    {
        System.Xml.XmlElement hrefElement = node[ResourceLoader.LookupString(97133)];
        return new AnchorEntry
        {
            Href = (hrefElement != null) ? hrefElement.InnerText : null,
            IsExternal = XmlExtensions.GetChildBool(node, ResourceLoader.LookupString(97134))
        };
    }
}

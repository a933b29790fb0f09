/*
 * Builds a record from an XML node: four text values taken from named child elements and two
 * timestamps read through GetChildDateTime, with ToString formatting them into text.
 */
using System;
using System.Xml;

internal sealed class ProviderInfo
{
    public string Title;
    public string Author;
    public string Version;
    public string Url;

    public static ProviderInfo FromXml(XmlNode node)
    {
        return new ProviderInfo
        {
            Title = node[ResourceLoader.LookupString(60566)]?.InnerText,
            Author = node[ResourceLoader.LookupString(60561)]?.InnerText,
            Version = node[ResourceLoader.LookupString(60570)]?.InnerText,
            Url = node[ResourceLoader.LookupString(60547)]?.InnerText,
            Created = XmlExtensions.GetChildDateTime(node, ResourceLoader.LookupString(60559)),
            Modified = XmlExtensions.GetChildDateTime(node, ResourceLoader.LookupString(60274))
        };
    }

    public override string ToString()
    {
        return string.Concat(
            string.Format(ResourceLoader.LookupString(60259), new object[] { this.Title, this.Version, this.Url, this.Created }),
            string.Format(ResourceLoader.LookupString(60215), this.Modified));
    }

    /// <summary>
    /// Both start at DateTime.MinValue, and FromXml replaces them with whatever GetChildDateTime
    /// returns.
    /// </summary>
    public DateTime Created = DateTime.MinValue;
    public DateTime Modified = DateTime.MinValue;
}

using System;
using System.Globalization;
using System.Linq;
using System.Xml;

/// <summary>
/// One page of the bucket listing: the buckets, their owner and the marker of the next page.
/// </summary>
internal sealed class PageResult
{
    public MatchedEntry[] Buckets = new MatchedEntry[0];

    public Endpoint Owner = new Endpoint();

    /// <summary>
    /// The marker of the next page; empty on the last one.
    /// </summary>
    public string NextMarker;

    public static PageResult Parse(string xml)
    {
        XmlElement root = XmlLoader.Parse(xml).DocumentElement;
        XmlElement owner = root[ResourceLoader.LookupString(67526)];
        XmlElement marker = root[ResourceLoader.LookupString(57885)];
        return new PageResult
        {
            Owner = owner == null ? new Endpoint() : Endpoint.FromXml(owner),
            NextMarker = marker == null ? null : marker.InnerText,
            Buckets = root.ChildNodes.Cast<XmlNode>()
                .Where(node => node.Name == ResourceLoader.LookupString(68238))
                .Select(node => new MatchedEntry
                {
                    Name = node[ResourceLoader.LookupString(66063)].InnerText,
                    CreationDate = node[ResourceLoader.LookupString(67391)] == null ? DateTime.MinValue : DateTime.Parse(node[ResourceLoader.LookupString(67391)].InnerText, CultureInfo.InvariantCulture),
                    Region = node[ResourceLoader.LookupString(55304)] == null ? null : node[ResourceLoader.LookupString(55304)].InnerText
                })
                .ToArray()
        };
    }
}

internal sealed class MatchedEntry
{
    public string Name;

    public DateTime CreationDate;

    public string Region;
}

using System.Linq;
using System.Xml;

/// <summary>
/// One page of a bucket's configuration items, with the flag and token that lead to the next one.
/// </summary>
internal sealed class BucketConfigPage
{
    public BucketConfigItem[] Items = new BucketConfigItem[0];

    public bool IsTruncated;

    public string ContinuationToken;

    public static BucketConfigPage Parse(string xml)
    {
        XmlElement root = XmlLoader.Parse(xml).DocumentElement;
        XmlElement tokenElement = root[ResourceLoader.LookupString(97111)];
        return new BucketConfigPage
        {
            // Every child element with the item name is one item, in document order.
            Items = root.ChildNodes.OfType<XmlElement>().Where(node => node.Name == ResourceLoader.LookupString(97110)).Select(BucketConfigItem.FromXml).ToArray(),
            IsTruncated = root.GetChildBool(ResourceLoader.LookupString(97113)),
            ContinuationToken = (tokenElement != null) ? tokenElement.InnerText : null
        };
    }
}

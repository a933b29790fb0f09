using System.Linq;
using System.Xml;

/// <summary>
/// One page of a bucket's configuration items, with the flag and token that lead to the next one.
/// </summary>
internal sealed class rh
{
    public rg[] d = new rg[0];

    public bool blx;

    public string c;

    public static rh a(string xml)
    {
        XmlElement root = XmlLoader.Parse(xml).Root;
        XmlElement tokenElement = root[ResourceLoader.LookupString(97111)];
        return new rh
        {
            // Every child element with the item name is one item, in document order.
            d = root.ChildNodes.OfType<XmlElement>().Where(node => node.Name == ResourceLoader.LookupString(97110)).Select(rg.b).ToArray(),
            blx = root.GetChildBool(ResourceLoader.LookupString(97113)),
            c = (tokenElement != null) ? tokenElement.InnerText : null
        };
    }
}

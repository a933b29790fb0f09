using System.Linq;
using System.Xml;

/// <summary>
/// One page of an object listing: its entries, whether more pages follow and the cursor that
/// asks for the next one.
/// </summary>
internal sealed class FetchState
{
    public SessionToken[] Items = new SessionToken[0];

    /// <summary>
    /// More pages follow.
    /// </summary>
    public bool IsTruncated;

    /// <summary>
    /// The cursor of the next page.
    /// </summary>
    public string Cursor;

    /// <summary>
    /// The cursor came under the continuation name, so the next request sends it under that name.
    /// </summary>
    public bool UsesContinuation;

    public static FetchState Parse(string xml)
    {
        XmlElement root = XmlLoader.Parse(xml).DocumentElement;
        FetchState state = new FetchState();
        state.IsTruncated = root[ResourceLoader.LookupString(66237)] != null && bool.Parse(root[ResourceLoader.LookupString(66237)].InnerText);
        state.UsesContinuation = root[ResourceLoader.LookupString(42321)] != null;
        XmlElement cursor = state.UsesContinuation ? root[ResourceLoader.LookupString(42321)] : root[ResourceLoader.LookupString(42326)];
        state.Cursor = cursor == null ? null : cursor.InnerText;
        state.Items = root.ChildNodes.Cast<XmlNode>()
            .Where(node => node.Name == ResourceLoader.LookupString(66209))
            .Select(node => SessionToken.FromXml(node))
            .Concat(root.ChildNodes.Cast<XmlNode>()
                .Where(node => node.Name == ResourceLoader.LookupString(42316))
                .Select(node => new SessionToken(node[ResourceLoader.LookupString(67419)].InnerText)))
            .ToArray();
        return state;
    }
}

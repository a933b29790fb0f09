/// <summary>
/// Reads typed values from the child elements and attributes of an XmlNode, falling back to
/// defaults when the element or attribute is absent. Child element reads go through GetChildValue
/// with a parser. Attribute reads fetch text through GetAttribute and pass it to the lenient
/// StringExtensions parsers. The child parsers used here, unlike those, throw on badly formed text.
/// </summary>
internal static class XmlExtensions
{
    public static T 
    GetChildValue<T>(this global::System.Xml.XmlNode node, string name, global::System.Func<string, T> parser, T defaultValue = default(T))
    {
        // node[name] finds the first child element with that name; an element that is present but
        // empty passes "" to the parser.
        if (node[name] == null)
        {
            return defaultValue;
        }
        return parser(node[name].InnerText);
    }
    public static global::System.DateTime
    GetChildDateTime(this global::System.Xml.XmlNode node, string name)
    {
        // AdjustToUniversal turns text that has an offset or a Z into UTC. A missing element gives
        // DateTime.MinValue, while unparsable text throws a FormatException.
        return node.GetChildValue(name, text => global::System.DateTime.Parse(text, global::System.Globalization.CultureInfo.InvariantCulture, global::System.Globalization.DateTimeStyles.AdjustToUniversal), defaultValue: global::System.DateTime.MinValue);
    }
    public static bool
    GetChildBool(this global::System.Xml.XmlNode node, string name)
    {
        // Boolean.Parse accepts only "true" or "false", ignoring case and surrounding whitespace,
        // so "1" or "yes" throws.
        return node.GetChildValue(name, global::System.Boolean.Parse, defaultValue: false);
    }
    public static T[]
    GetChildList<T>(this global::System.Xml.XmlNode node, string name, global::System.Func<global::System.Xml.XmlNode, T> mapper)
    {
        if (node[name] == null)
        {
            return new T[] { };
        }
        // Every child node is mapped, not just elements, so text and comment nodes also reach the
        // mapper.
        return global::System.Linq.Enumerable.ToArray
        (
            global::System.Linq.Enumerable.Select
            (
                global::System.Linq.Enumerable.Cast<global::System.Xml.XmlNode>
                (
                    node[name].ChildNodes
                )
                , 
                child => mapper(child)
            )
        );
    }
    public static string
    GetChildText(this global::System.Xml.XmlNode node, string name)
    {
        if (node[name] == null)
        {
            return global::System.String.Empty;
        }
        // The inner text is percent-decoded, so "a%20b" gives "a b".
        return global::System.Uri.UnescapeDataString(node[name].InnerText);
    }
    public static string
    GetAttribute(this global::System.Xml.XmlNode node, string name, string defaultValue = null)
    {
        // A null node, a node without attributes or a missing attribute falls back to
        // defaultValue, and a null defaultValue falls back to an empty string, so the result is
        // never null.
        return 
        node?.Attributes?
        [name]?.InnerText 
        ?? 
        defaultValue 
        ?? 
        global::System.String.Empty;
    }
    public static int
    GetAttributeInt(this global::System.Xml.XmlNode node, string name, int defaultValue = 0)
    {
        // A missing attribute yields an empty string, which fails to parse and so returns
        // defaultValue.
        var text = 
        GetAttribute(node, name);
        return StringExtensions.ToIntOrDefault(text, defaultValue);
    }
    public static long
    GetAttributeLong(this global::System.Xml.XmlNode node, string name, long defaultValue = 0L)
    {
        var text = 
        GetAttribute(node, name);
        return StringExtensions.ToLongOrDefault(text, defaultValue);
    }
    public static global::System.DateTime?
    GetAttributeDate(this global::System.Xml.XmlNode node, string name)
    {
        // Missing or empty text gives null rather than a date.
        var text = 
        GetAttribute(node, name);
        return StringExtensions.ToUtcDateOrNull(text);
    }
}

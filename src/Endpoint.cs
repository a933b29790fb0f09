using System.Xml;

/// <summary>
/// The owner or grantee of an object or bucket: its kind and the identifying XML it was read from.
/// </summary>
internal sealed class Endpoint
{
    public int Type;

    public string Identifier = string.Empty;

    public static Endpoint FromXml(XmlNode node)
    {
        return new Endpoint { Identifier = node.InnerXml };
    }

    public string ToText()
    {
        return Identifier;
    }

    public static bool operator ==(Endpoint a, Endpoint b)
    {
        return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a.Type == b.Type && a.Identifier == b.Identifier);
    }

    public static bool operator !=(Endpoint a, Endpoint b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return this == obj as Endpoint;
    }

    public override int GetHashCode()
    {
        return Type ^ (Identifier ?? string.Empty).GetHashCode();
    }
}

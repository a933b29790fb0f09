using System.Security;

/// <summary>
/// A name and value pair written as one XML element holding a key element and a value element.
/// </summary>
public abstract class EntryKind
{
    public string Key;

    public string Value;

    protected abstract string SerializationRootNode { get; }

    protected abstract string SerializationKeyNode { get; }

    protected abstract string SerializationValueNode { get; }

    public string Title
    {
        get
        {
            return Key;
        }
    }

    public string ToXmlString()
    {
        return string.Format("<{0}><{1}>{2}</{1}><{3}>{4}</{3}></{0}>", SerializationRootNode, SerializationKeyNode, SecurityElement.Escape(Key), SerializationValueNode, SecurityElement.Escape(Value));
    }
}

/// <summary>
/// One HTTP header as a name and value.
/// </summary>
public sealed class HttpHeader : EntryKind
{
    public HttpHeader()
    {
    }

    public HttpHeader(string name, string value)
    {
        Key = name;
        Value = value;
    }

    public string Name
    {
        get
        {
            return Key;
        }
    }

    protected override string SerializationRootNode { get { return ResourceLoader.LookupString(34474); } }

    protected override string SerializationKeyNode { get { return ResourceLoader.LookupString(71554); } }

    protected override string SerializationValueNode { get { return ResourceLoader.LookupString(71566); } }
}

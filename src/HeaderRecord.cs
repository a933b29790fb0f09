/// <summary>
/// A record of a count or a date and nothing else; its element takes the class's name, as the
/// code holds no name for it.
/// </summary>
internal sealed class HeaderRecord : XmlRecord
{
    protected override string ElementName
    {
        get
        {
            return nameof(HeaderRecord);
        }
    }

    protected override string AttributeName
    {
        get
        {
            return ResourceLoader.LookupString(69228);
        }
    }

    protected override string FormatBody()
    {
        return string.Empty;
    }

    protected override void ReadExtra(System.Xml.XmlNode a)
    {
    }

    public override string ToDisplayString()
    {
        return base.Timestamp;
    }
}

/// <summary>
/// A record of a count or a date and nothing else.
/// </summary>
internal abstract class PlainRecord : XmlRecord
{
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

/// <summary>
/// Holds four boolean settings and turns them into text and back. Describe wraps one formatted
/// entry per flag between fixed head and tail strings, and SaveFlagsTask passes that text to
/// PutText. ParseText loads text through XmlLoader and hands the root element to FromXmlNode, which
/// reads four child elements by name. A missing child leaves its flag false, while text that
/// bool.Parse rejects throws FormatException, so a partial document still yields flags but a
/// malformed value fails the whole parse.
/// </summary>
public class FeatureFlags
{
    public bool FirstFlag;
    public bool SecondFlag;
    public bool ThirdFlag;
    public bool FourthFlag;

    public string Describe()
    {
        var systemIoStringWriter = new System.Text.StringBuilder();
        systemIoStringWriter.Append(ResourceLoader.LookupString(43285));
        systemIoStringWriter.AppendFormat(ResourceLoader.LookupString(43458), ResourceLoader.LookupString(42850), this.FirstFlag);
        systemIoStringWriter.AppendFormat(ResourceLoader.LookupString(43458), ResourceLoader.LookupString(42845), this.SecondFlag);
        systemIoStringWriter.AppendFormat(ResourceLoader.LookupString(43458), ResourceLoader.LookupString(42760), this.ThirdFlag);
        systemIoStringWriter.AppendFormat(ResourceLoader.LookupString(43458), ResourceLoader.LookupString(41800), this.FourthFlag);
        systemIoStringWriter.Append(ResourceLoader.LookupString(53255));

        return systemIoStringWriter.ToString();
    }

    public static FeatureFlags ParseText(string text)
    {
        return FromXmlNode(XmlLoader.Parse(text).DocumentElement);
    }

    public static FeatureFlags FromXmlNode(System.Xml.XmlNode node)
    {
        var bProps = new FeatureFlags();
        if (node[ResourceLoader.LookupString(53452)] != null)
        {
            bProps.FirstFlag = bool.Parse(node[ResourceLoader.LookupString(53452)].InnerText);
        }
        if (node[ResourceLoader.LookupString(53104)] != null)
        {
            bProps.SecondFlag = bool.Parse(node[ResourceLoader.LookupString(53104)].InnerText);
        }
        if (node[ResourceLoader.LookupString(53242)] != null)
        {
            bProps.ThirdFlag = bool.Parse(node[ResourceLoader.LookupString(53242)].InnerText);
        }
        if (node[ResourceLoader.LookupString(52855)] != null)
        {
            bProps.FourthFlag = bool.Parse(node[ResourceLoader.LookupString(52855)].InnerText);
        }
        return bProps;
    }
}

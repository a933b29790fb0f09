using System;
using System.Xml;

/// <summary>
/// An object's retention document: the mode through ResultKindTable and the date it is kept until.
/// </summary>
internal sealed class RetentionSetting
{
    private int mode;

    private DateTime until = DateTime.MinValue;

    public string ToXml()
    {
        XmlLoader document = XmlLoader.Create(ResourceLoader.LookupString(97108));
        XmlElement root = document.DocumentElement;
        root.AppendChild(document.CreateElement(ResourceLoader.LookupString(97105))).InnerText = ResultKindTable.Instance[mode];
        // DateTime.MinValue means no date was read, so the element is left out.
        if (DateTime.MinValue != until)
        {
            root.AppendChild(document.CreateElement(ResourceLoader.LookupString(97109))).InnerText = ClockSync.FormatIsoUtc(until);
        }
        return document.OuterXml;
    }

    public static RetentionSetting FromXml(string xml)
    {
        XmlElement root = XmlLoader.Parse(xml).DocumentElement;
        return new RetentionSetting
        {
            mode = root.GetChildValue(ResourceLoader.LookupString(97105), text => ResultKindTable.Instance[text]),
            until = root.GetChildDateTime(ResourceLoader.LookupString(97109))
        };
    }
}

using System;
using System.Xml;

/// <summary>
/// A bucket's object lock document: whether locking is on, and the default retention rule (mode
/// through ResultKindTable, and a period in days or years) given to new objects.
/// </summary>
internal sealed class ObjectLockSetting
{
    public bool LockEnabled;

    private int mode;

    private int days;

    private int years;

    /// <summary>
    /// True when the document carries a default retention rule.
    /// </summary>
    public bool HasDefaultRetention
    {
        get
        {
            return mode != 0;
        }
    }

    public string ToXml()
    {
        XmlLoader document = XmlLoader.Create(ResourceLoader.LookupString(97101));
        XmlElement root = document.DocumentElement;
        if (LockEnabled)
        {
            root.AppendChild(document.CreateElement(ResourceLoader.LookupString(97102))).InnerText = ResourceLoader.LookupString(97103);
        }
        if (HasDefaultRetention)
        {
            XmlNode retention = root.AppendChild(document.CreateElement(ResourceLoader.LookupString(42098)))
                .AppendChild(document.CreateElement(ResourceLoader.LookupString(97104)));
            retention.AppendChild(document.CreateElement(ResourceLoader.LookupString(97105))).InnerText = ResultKindTable.Instance[mode];
            // A period in years is written only when no period in days is set; the service takes one
            // of the two.
            if (days > 0)
            {
                retention.AppendChild(document.CreateElement(ResourceLoader.LookupString(97106))).InnerText = days.ToString();
            }
            else
            {
                retention.AppendChild(document.CreateElement(ResourceLoader.LookupString(97107))).InnerText = years.ToString();
            }
        }
        return document.OuterXml;
    }

    public static ObjectLockSetting FromXml(string xml)
    {
        XmlElement root = XmlLoader.Parse(xml).DocumentElement;
        ObjectLockSetting result = new ObjectLockSetting();
        XmlElement enabled = root[ResourceLoader.LookupString(97102)];
        result.LockEnabled = enabled != null && string.Equals(enabled.InnerText, ResourceLoader.LookupString(97103), StringComparison.OrdinalIgnoreCase);
        XmlElement rule = root[ResourceLoader.LookupString(42098)];
        XmlElement retention = rule == null ? null : rule[ResourceLoader.LookupString(97104)];
        if (retention != null)
        {
            // Unknown mode text maps to 0 through ResultKindTable, which reads as no rule.
            result.mode = retention.GetChildValue(ResourceLoader.LookupString(97105), text => ResultKindTable.Instance[text]);
            result.days = retention.GetChildValue(ResourceLoader.LookupString(97106), int.Parse);
            result.years = retention.GetChildValue(ResourceLoader.LookupString(97107), int.Parse);
        }
        return result;
    }
}

/*
 * Item record of id, label, size and modification time. FromXml builds it from an XML node, and
 * the public constructor builds it from values.
 */
using System;
using System.Globalization;
using System.Xml;

internal sealed class ItemRecord2 {
    public long Id;
    public string Label;
    public long Size;
    public DateTime Modified = DateTime.MinValue;

    public ItemRecord2(long id, long size, string label) {
        this.Id = id;
        this.Size = size;
        this.Label = label;
    }

    private ItemRecord2() {
    }

    /// <summary>
    /// Each of the four child elements is optional. A missing one logs a warning and leaves its
    /// default of 0, null or DateTime.MinValue. A present one with unparsable text makes long.Parse
    /// or DateTime.Parse throw.
    /// </summary>
    public static ItemRecord2 FromXml(XmlNode node) {
        ItemRecord2 record = new ItemRecord2();
        XmlElement id = node[ResourceLoader.LookupString(77102)];
        if (id != null) {
            record.Id = long.Parse(id.InnerText);
        } else {
            LogWriter.LogWarning(ResourceLoader.LookupString(77077));
        }
        XmlElement modified = node[ResourceLoader.LookupString(77284)];
        if (modified != null) {
            // Parsed with the invariant culture, unlike the two long fields, which are parsed with
            // the current culture.
            record.Modified = DateTime.Parse(modified.InnerText, CultureInfo.InvariantCulture);
        } else {
            LogWriter.LogWarning(ResourceLoader.LookupString(77289));
        }
        XmlElement label = node[ResourceLoader.LookupString(77222)];
        if (label != null) {
            record.Label = label.InnerText;
        } else {
            LogWriter.LogWarning(ResourceLoader.LookupString(77219));
        }
        XmlElement size = node[ResourceLoader.LookupString(77192)];
        if (size != null) {
            record.Size = long.Parse(size.InnerText);
        } else {
            LogWriter.LogWarning(ResourceLoader.LookupString(76917));
        }
        return record;
    }
}

/*
 * Builds a record of name, description, author, version, category and update time from an XML
 * node. Each child is optional, and an absent one leaves its field null, or DateTime.MinValue for
 * the time.
 */
using System;
using System.Globalization;
using System.Xml;

internal sealed class SourceRecord {
    public string Name;
    public string Description;
    public string Author;
    public string Version;
    public string Category;
    public DateTime Updated = DateTime.MinValue;

    public static SourceRecord FromXml(XmlNode node) {
        SourceRecord record = new SourceRecord();
        XmlElement name = node[ResourceLoader.LookupString(68298)];
        if (name != null) {
            record.Name = name.InnerText;
        }
        XmlElement description = node[ResourceLoader.LookupString(68273)];
        if (description != null) {
            record.Description = description.InnerText;
        }
        XmlElement author = node[ResourceLoader.LookupString(68243)];
        if (author != null) {
            // Author and Version come from an inner element looked up under the same name in both,
            // not from their outer element's text.
            XmlElement authorValue = author[ResourceLoader.LookupString(68249)];
            if (authorValue != null) {
                record.Author = authorValue.InnerText;
            }
        }
        XmlElement version = node[ResourceLoader.LookupString(68228)];
        if (version != null) {
            XmlElement versionValue = version[ResourceLoader.LookupString(68249)];
            if (versionValue != null) {
                record.Version = versionValue.InnerText;
            }
        }
        XmlElement category = node[ResourceLoader.LookupString(68233)];
        if (category != null) {
            record.Category = category.InnerText;
        }
        XmlElement updated = node[ResourceLoader.LookupString(67925)];
        if (updated != null) {
            // Parsed with the invariant culture; text that does not parse makes DateTime.Parse
            // throw.
            record.Updated = DateTime.Parse(updated.InnerText, CultureInfo.InvariantCulture);
        }
        return record;
    }
}

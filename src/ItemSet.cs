/*
 * Parses an XML document into descriptive fields and a list of ItemRecord2 entries. Load reads
 * each field from a direct child of the root and leaves it null, zero or false when that child is
 * absent. It then turns each child node with a matching name into a record through
 * ItemRecord2.FromXml. Items hands out a copy of the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

internal sealed class ItemSet {
    private readonly List<ItemRecord2> items = new List<ItemRecord2>();
    public string Title;
    public string Url;
    public string Summary;
    public string Language;
    public string Genre;
    public string Owner;
    public string Publisher;
    public string Region;
    public int Count;
    public bool IsActive;

    /// <summary>
    /// ToArray builds a new array on each call, so callers cannot change the internal list through
    /// it.
    /// </summary>
    public ItemRecord2[] Items {
        get {
            return this.items.ToArray();
        }
    }

    public static ItemSet Load(string xml) {
        XmlElement root = XmlLoader.Parse(xml).DocumentElement;
        ItemSet set = new ItemSet();
        XmlElement title = root[ResourceLoader.LookupString(68238)];
        if (title != null) {
            set.Title = title.InnerText;
        }
        XmlElement url = root[ResourceLoader.LookupString(67962)];
        if (url != null) {
            set.Url = url.InnerText;
        }
        XmlElement summary = root[ResourceLoader.LookupString(67942)];
        if (summary != null) {
            set.Summary = summary.InnerText;
        }
        XmlElement language = root[ResourceLoader.LookupString(67951)];
        if (language != null) {
            // Language and Genre are not taken from their own element's text. Each comes from an
            // inner element, looked up under the same name for both.
            XmlElement languageValue = language[ResourceLoader.LookupString(67916)];
            if (languageValue != null) {
                set.Language = languageValue.InnerText;
            }
        }
        XmlElement genre = root[ResourceLoader.LookupString(67915)];
        if (genre != null) {
            XmlElement genreValue = genre[ResourceLoader.LookupString(67916)];
            if (genreValue != null) {
                set.Genre = genreValue.InnerText;
            }
        }
        XmlElement owner = root[ResourceLoader.LookupString(67738)];
        if (owner != null) {
            set.Owner = owner.InnerText;
        }
        XmlElement publisher = root[ResourceLoader.LookupString(67727)];
        if (publisher != null) {
            set.Publisher = publisher.InnerText;
        }
        XmlElement region = root[ResourceLoader.LookupString(67424)];
        if (region != null) {
            set.Region = region.InnerText;
        }
        XmlElement count = root[ResourceLoader.LookupString(81078)];
        if (count != null) {
            // int.Parse, and bool.Parse below, throw on malformed text; bool.Parse accepts true or
            // false in any letter case.
            set.Count = int.Parse(count.InnerText);
        }
        XmlElement isActive = root[ResourceLoader.LookupString(77579)];
        if (isActive != null) {
            set.IsActive = bool.Parse(isActive.InnerText);
        }
        // Only direct children of the root are scanned, and each one whose name matches becomes a
        // record, in document order.
        set.items.AddRange(root.ChildNodes.Cast<XmlNode>()
            .Where(child => ResourceLoader.LookupString(77093) == child.Name)
            .Select(child => ItemRecord2.FromXml(child)));
        return set;
    }
}

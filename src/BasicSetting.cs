/*
 * Holds two settings models read from XML. Manifest reads optional scalar fields from child
 * elements of the root and wraps some direct child nodes as ConfigSource pages. DisplayMode pairs
 * an integer Mode with an Enabled flag. ModeLabels converts Mode to text for Describe and
 * ToString, and converts text back to Mode in FromXml. FirstTextConverter does the same job for
 * Enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

sealed class Manifest
{
    public string Title;
    public string Summary;
    public string Url;
    public string Path;
    public string Version;
    public string Owner;
    public int Priority;
    public bool Enabled;
    /// <summary>
    /// The setter is private, and only FromXml assigns it. A new Manifest starts with an empty
    /// array, so PagesGroupedByKey then returns an empty array.
    /// </summary>
    public ConfigSource[] Pages { get { return this._Pages; } private set { this._Pages = value; } }
    private ConfigSource[] _Pages = new ConfigSource[0];

    /// <summary>
    /// Rebuilt on every read; keys keep first-seen order and each group is sorted by Expires
    /// descending, largest first. Duplicate keys merge into one group.
    /// </summary>
    public KeyValuePair<string, List<ConfigSource>>[] PagesGroupedByKey
    {
        get
        {
            ConfigSource[] xs = this.Pages;
            Dictionary<string, List<ConfigSource>> dict = new Dictionary<string, List<ConfigSource>>();
            // Example: pages with keys A, B, A and Expires 1, 2, 3 give A holding [3, 1] and B
            // holding [2].
            for (int i = 0; i < xs.Length; i++)
            {
                ConfigSource x = xs[i];
                // A null Key would make Dictionary throw ArgumentNullException here.
                if (!dict.ContainsKey(x.Key)) dict.Add(x.Key, new List<ConfigSource>());
                dict[x.Key].Add(x);
            }
            // 降順にする
            foreach (KeyValuePair<string, List<ConfigSource>> boardAddValue in dict)
            {
                // Comparing b to a reverses the order, so the latest date comes first.
                boardAddValue.Value.Sort((a, b) => b.Expires.CompareTo(a.Expires));
            }
            return dict.ToArray();
        }
    }
    public static Manifest FromXml(string xml)
    {
        XmlLoader loader = XmlLoader.Parse(xml);
        System.Xml.XmlElement rootElem = loader.DocumentElement;
        Manifest result = new Manifest();
        // Each field is set only when the root has a child element of that name, and the indexer
        // takes the first match. A missing element leaves the default: null for strings, 0 for
        // Priority, false for Enabled.
        if (rootElem[ResourceLoader.LookupString(66063)] != null) result.Title = rootElem[ResourceLoader.LookupString(66063)].InnerText;
        if (rootElem[ResourceLoader.LookupString(66294)] != null) result.Summary = rootElem[ResourceLoader.LookupString(66294)].InnerText;
        if (rootElem[ResourceLoader.LookupString(66289)] != null) result.Url = rootElem[ResourceLoader.LookupString(66289)].InnerText;
        if (rootElem[ResourceLoader.LookupString(66279)] != null) result.Path = rootElem[ResourceLoader.LookupString(66279)].InnerText;
        if (rootElem[ResourceLoader.LookupString(66281)] != null) result.Version = rootElem[ResourceLoader.LookupString(66281)].InnerText;
        if (rootElem[ResourceLoader.LookupString(66265)] != null) result.Owner = rootElem[ResourceLoader.LookupString(66265)].InnerText;
        // int.Parse and bool.Parse throw FormatException on malformed text, so one bad Priority or
        // Enabled value aborts the whole parse. bool.Parse ignores case, so both "True" and "true"
        // are accepted.
        if (rootElem[ResourceLoader.LookupString(66229)] != null) result.Priority = int.Parse(rootElem[ResourceLoader.LookupString(66229)].InnerText);
        if (rootElem[ResourceLoader.LookupString(66237)] != null) result.Enabled = bool.Parse(rootElem[ResourceLoader.LookupString(66237)].InnerText);
        // Only direct children are examined, in document order. A node is kept when its Name
        // equals either of the two looked-up names, and every other child is ignored. Each kept
        // node becomes a ConfigSource.
        result.Pages = rootElem.ChildNodes.Cast<System.Xml.XmlNode>().Where(x =>
        x.Name == ResourceLoader.LookupString(66209) ||
        x.Name == ResourceLoader.LookupString(66217)
        ).Select(x => new ConfigSource(x)).ToArray();
        return result;
    }
}

/// <summary>
/// ModeLabels is a single shared map with keys 0 and 1. It is read both ways: by int in Describe
/// and ToString, and by text in DisplayMode.FromXml.
/// </summary>
sealed class ModeLabels : CaseAwareMap<int>
{
    public static ModeLabels Instance { get { return LazyInstance.Value; } }
    /// <summary>
    /// The default mode of Lazy runs the private constructor at most once, even when several
    /// threads touch Instance first.
    /// </summary>
    public static Lazy<ModeLabels> LazyInstance = new Lazy<ModeLabels>(() => new ModeLabels());
    private ModeLabels() : base(new Dictionary<int, string> {
        { 0, ResourceLoader.LookupString(75778) },
        { 1, ResourceLoader.LookupString(75786) }
    }, 2, null)
    {
    }
}

sealed class DisplayMode
{
    public bool Enabled;
    /// <summary>
    /// IsDefaultMode is true only for Mode 0. A default-constructed DisplayMode has Mode 2, which
    /// is not one of ModeLabels' keys, so it is not the default mode.
    /// </summary>
    public bool IsDefaultMode { get { return this.Mode == 0; } }
    public int Mode = 2;

    public DisplayMode(int mode, bool enabled)
    {
        this.Mode = mode;
        this.Enabled = enabled;
    }
    /// <summary>
    /// This constructor leaves Mode at 2 and Enabled at false. FromXml relies on that and keeps
    /// both values when their elements are absent.
    /// </summary>
    public DisplayMode() { }

    /// <summary>
    /// The text is built as a prefix, then the formatted mode label, then the Enabled part when
    /// includeEnabled is true, then a suffix. ReportJob passes its own Enabled flag here.
    /// </summary>
    public string Describe(bool includeEnabled)
    {
        StringBuilder text = new StringBuilder();
        text.Append(ResourceLoader.LookupString(77779));
        text.AppendFormat(ResourceLoader.LookupString(80268), ModeLabels.Instance[this.Mode]);
        if (includeEnabled) text.AppendFormat(ResourceLoader.LookupString(77769), FirstTextConverter.Instance[this.Enabled]);
        text.Append(ResourceLoader.LookupString(77431));
        return text.ToString();
    }

    public static DisplayMode FromXml(string xml)
    {
        System.Xml.XmlElement rootElem = XmlLoader.Parse(xml).DocumentElement;
        DisplayMode result = new DisplayMode();
        // The element's text goes through ModeLabels' text-to-int lookup. A missing element keeps
        // Mode at 2.
        if (rootElem[ResourceLoader.LookupString(77382)] != null) result.Mode = ModeLabels.Instance[rootElem[ResourceLoader.LookupString(77382)].InnerText];
        if (rootElem[ResourceLoader.LookupString(75852)] != null) result.Enabled = FirstTextConverter.Instance[rootElem[ResourceLoader.LookupString(75852)].InnerText];
        return result;
    }

    /// <summary>
    /// Job labels and log lines format a DisplayMode through this method.
    /// </summary>
    public override string ToString()
    {
        return string.Concat(ResourceLoader.LookupString(75810), ModeLabels.Instance[this.Mode], ResourceLoader.LookupString(75792), FirstTextConverter.Instance[this.Enabled]);
    }
}

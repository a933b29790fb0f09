/// <summary>
/// A note with a flag and an optional timestamp, read from one XML node.
/// </summary>
internal sealed class StampedEntry
{
    public bool IsFlagged;
    public string Note;

    public bool HasTimestamp
    {
        get
        {
            // MinValue marks "no timestamp", so any parsed date later than it counts as present.
            return Timestamp > System.DateTime.MinValue;
        }
    }
    public static StampedEntry Parse(System.Xml.XmlNode node)
    {
        return new StampedEntry
        {
            IsFlagged = XmlExtensions.GetChildBool(node, ResourceLoader.LookupString(58608)),
            Note = (node[ResourceLoader.LookupString(58600)] == null ? null : node[ResourceLoader.LookupString(58600)].InnerText),
            Timestamp = XmlExtensions.GetChildDateTime(node, ResourceLoader.LookupString(58577))
        };
    }

    public override string ToString()
    {
        return string.Format(ResourceLoader.LookupString(58549), Note, IsFlagged, Timestamp);
    }
    /// <summary>
    /// Stays MinValue unless Parse assigns it, which keeps HasTimestamp false by default.
    /// </summary>
    public System.DateTime Timestamp = System.DateTime.MinValue;
}

/*
 * Holds an item description parsed from XML and turns it back into markup. FromXml takes Summary,
 * Description and Name from the inner text of a fixed child nested inside three optional root
 * elements. It reads a mode from inside the name element and keeps one further child whole as
 * RawXml. Render writes these sections in the same order, each only when its field is non-empty,
 * between a fixed opening string and a fixed closing string.
 */
using System.Text;
using System.Xml;

internal sealed class ItemSpec
{
    public string Summary;

    public string Description;

    public string Name;

    /// <summary>
    /// 0 when no recognized mode text was read; 1 or 2 for the two recognized values. Render adds a
    /// mode fragment only for 1 or 2.
    /// </summary>
    public int Mode;

    public string RawXml;

    /// <summary>
    /// Private, so instances come only from FromXml.
    /// </summary>
    private ItemSpec()
    {
    }

    public string Render()
    {
        var builder = new StringBuilder();
        builder.Append(ResourceLoader.LookupString(57061));

        if (!string.IsNullOrEmpty(Summary))
        {
            builder.Append(ResourceLoader.LookupString(57052));
            builder.AppendFormat(ResourceLoader.LookupString(56977), Summary);
            builder.Append(ResourceLoader.LookupString(56665));
        }

        if (!string.IsNullOrEmpty(Description))
        {
            builder.Append(ResourceLoader.LookupString(56630));
            builder.AppendFormat(ResourceLoader.LookupString(56614), Description);
            builder.Append(ResourceLoader.LookupString(56617));
        }

        if (!string.IsNullOrEmpty(Name))
        {
            builder.Append(ResourceLoader.LookupString(56582));
            builder.AppendFormat(ResourceLoader.LookupString(56811), Name);

            // The mode is written only inside the name section, so a mode without a name is left
            // out of the output.
            if (1 == Mode)
            {
                builder.AppendFormat(ResourceLoader.LookupString(56768));
            }

            if (2 == Mode)
            {
                builder.AppendFormat(ResourceLoader.LookupString(56742));
            }

            builder.Append(ResourceLoader.LookupString(56733));
        }

        if (!string.IsNullOrEmpty(RawXml))
        {
            // Appended unchanged, as the child element's full outer XML.
            builder.Append(RawXml);
        }

        builder.Append(ResourceLoader.LookupString(56434));

        return builder.ToString();
    }

    public static ItemSpec FromXml(string text)
    {
        var spec = new ItemSpec();
        XmlElement root = XmlLoader.Load(text).DocumentElement;

        if (root[ResourceLoader.LookupString(56391)] != null)
        {
            // The inner child must exist whenever the outer element does; otherwise the indexer
            // returns null and reading InnerText throws NullReferenceException.
            spec.Summary = root[ResourceLoader.LookupString(56391)][ResourceLoader.LookupString(56393)].InnerText;
        }

        if (root[ResourceLoader.LookupString(56368)] != null)
        {
            spec.Description = root[ResourceLoader.LookupString(56368)][ResourceLoader.LookupString(56354)].InnerText;
        }

        if (root[ResourceLoader.LookupString(56330)] != null)
        {
            spec.Name = root[ResourceLoader.LookupString(56330)][ResourceLoader.LookupString(56548)].InnerText;

            if (root[ResourceLoader.LookupString(56330)][ResourceLoader.LookupString(56509)] != null)
            {
                string mode = root[ResourceLoader.LookupString(56330)][ResourceLoader.LookupString(56509)].InnerText;

                // Both comparisons run; if neither matches, Mode keeps its default 0.
                if (ResourceLoader.LookupString(56103) == mode)
                {
                    spec.Mode = 1;
                }

                if (ResourceLoader.LookupString(56275) == mode)
                {
                    spec.Mode = 2;
                }
            }
        }

        if (root[ResourceLoader.LookupString(56237)] != null)
        {
            // OuterXml includes the element's own tags, so Render re-emits the element intact.
            spec.RawXml = root[ResourceLoader.LookupString(56237)].OuterXml;
        }

        return spec;
    }
}

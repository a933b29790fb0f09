/*
 * Holds a distinct list of access levels parsed from line-separated text, with a revision number
 * that selects how MergeWith combines them with a caller's list. The constructor rejects an empty
 * list in mode 2 and any entry that ModeConverter cannot convert. ToXml and FromXml carry the
 * revision and the text through an XML payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;


sealed class LineSet
{
    readonly AccessLevel[] entries;
    readonly int revision;

    public int Revision { get { return revision; } }
    public int Count { get { return entries.Length; } }
    /// <summary>
    /// Entries are joined with comma and CRLF; the constructor splits on CR and LF and drops the
    /// trailing comma of each entry on reparse.
    /// </summary>
    public string Text { get { return string.Join(",\r\n", entries.Select(x => x.Name)); } }

    public LineSet() : this(0, string.Empty) { }

    public LineSet(int returnType, string input)
    {
        revision = returnType;
        // Example: lines "a," and " b ," with a blank line between become "a" and "b". Null input
        // gives no entries.
        entries = (input ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(s => s.Trim().TrimEnd(',').Trim())
            .Where(s => s.Length > 0)
            .Select(str => AccessLevel.Parse(str))
            .Distinct()
            .ToArray();

        // Only mode 2 demands at least one entry, so the default constructor (revision 0, empty
        // text) succeeds.
        if (Revision == DynamicMode)
        {
            if (Count == 0)
            {
                throw new FormatException(BAD_FORMAT);
            }

        }

        foreach (AccessLevel region in entries)
        {
            try
            {
                // Called only for its exception: an out-of-range level is reported as unsupported,
                // naming the entry.
                ModeConverter.ToText(region);
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new FormatException(IN_REGION + region.Name + NOT_SUPPORT);
            }
        }

    }


    public AccessLevel[] MergeWith(IEnumerable<AccessLevel> temp)
    {
        IEnumerable<AccessLevel> ret;
        // Mode 1 appends these entries to the caller's list. Mode 2 replaces that list with these
        // entries. Any other revision keeps the caller's list, with only duplicates removed.
        switch (Revision)
        {
            default:
                ret = temp;
                break;
            case SupportDefaultMode:
                ret = temp.Concat(entries);
                break;
            case DynamicMode:
                ret = entries;
                break;
        }

        return ret.Distinct().ToArray();
    }



    public string ToXml()
    {
        return
            string.Concat(
                IN_VP,
                string.Format(IN_RET, ResourceLoader.LookupString(40564), Revision, ResourceLoader.LookupString(40564)),
                IN_DATA,
                SecurityElement.Escape(Text),
                OUT_VP
                );
    }



    public static LineSet FromXml(string xmlString)
    {
        var doc = XmlLoader.Parse(xmlString);
        var xDoc = doc.DocumentElement;
        // Throws if either element is missing or the revision text is not an integer. The data
        // text then goes through the same validating constructor.
        var retType = int.Parse(xDoc[ResourceLoader.LookupString(40540)].InnerText);
        var result = new LineSet(retType, xDoc[DATA_LABEL].InnerText);
        return result;
    }

    #region CODE_QA_VIOLATIONS
    const int SupportDefaultMode = 1;
    const int DynamicMode = 2;
    const string DATA_LABEL = "d";
    const string BAD_FORMAT = "Bad format!";
    const string IN_REGION = "Region '";
    const string NOT_SUPPORT = "' is not supported! Please make sure you are able to use the region and it's added to the latest downloadable version of CyleLin.";
    const string IN_VP = "<payload><a><![CDATA[";
    const string IN_RET = "<{0} r=\"{1}\">{2}</{0}>";
    const string IN_DATA = "]]></a><d><![CDATA[";
    const string OUT_VP = "]]></d></payload>";
    #endregion CODE_QA_VIOLATIONS
}

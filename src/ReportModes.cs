using System.Collections.Generic;

/// <summary>
/// The report's filter modes 1 to 6 by option name; 5 and 6 take a count after '='. An unknown
/// name gives -1, which reports every group.
/// </summary>
internal static class ReportModes
{
    public static readonly CaseAwareMap<int> Table = new CaseAwareMap<int>(new Dictionary<int, string>
    {
        { 1, ResourceLoader.LookupString(97119) },
        { 2, ResourceLoader.LookupString(97120) },
        { 3, ResourceLoader.LookupString(97121) },
        { 4, ResourceLoader.LookupString(97122) },
        { 5, ResourceLoader.LookupString(97123) },
        { 6, ResourceLoader.LookupString(97124) }
    }, -1);
}

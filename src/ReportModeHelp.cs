using System.Collections.Generic;

/// <summary>
/// One line of help for each of ReportModes' modes.
/// </summary>
internal static class ReportModeHelp
{
    public static readonly CaseAwareMap<int> Table = new CaseAwareMap<int>(new Dictionary<int, string>
    {
        { 1, ResourceLoader.LookupString(97125) },
        { 2, ResourceLoader.LookupString(97126) },
        { 3, ResourceLoader.LookupString(97127) },
        { 4, ResourceLoader.LookupString(97128) },
        { 5, ResourceLoader.LookupString(97129) },
        { 6, ResourceLoader.LookupString(97130) }
    }, -1);
}

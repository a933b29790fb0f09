/*
 * One shared instance maps integer keys 0, 1 and 2 to looked-up strings. It passes 0 and null as
 * the base map's further arguments.
 */
using System.Collections.Generic;

internal sealed class ValueTable : CaseAwareMap<int>
{
    private ValueTable()
        : base(new Dictionary<int, string>
        {
            { 0, ResourceLoader.LookupString(43598) },
            { 1, ResourceLoader.LookupString(43576) },
            { 2, ResourceLoader.LookupString(43538) }
        }, 0, null)
    {
    }

    public static readonly ValueTable Instance = new ValueTable();
}

/*
 * Maps status codes 0 and 1 to resource strings for RemoteJsonJob labels, and each Instance access
 * builds a new map.
 */
using System.Collections.Generic;

internal sealed class StatusLookup : CaseAwareMap<int>
{
    public static StatusLookup Instance => new StatusLookup();
    private StatusLookup()
        : base(new Dictionary<int, string>
        {
            { 0, ResourceLoader.LookupString(72811) },
            { 1, ResourceLoader.LookupString(72738) }
        }, -1, null)
    {
    }
}

using System;
using System.Collections.Generic;

/// <summary>
/// Maps codes 0 and 1 to resource strings, with -1 as the fallback key.
/// </summary>
internal sealed class StatusMessages : CaseAwareMap<int>
{
    public static StatusMessages Instance
    {
        get
        {
            return instance.Value;
        }
    }

    private StatusMessages() : base(new Dictionary<int, string>
    {
        {
            0,
            ResourceLoader.LookupString(48986)
        },
        {
            1,
            ResourceLoader.LookupString(48931)
        }
    }, -1, null)
    {
    }

    private static readonly Lazy<StatusMessages> instance = new Lazy<StatusMessages>(() => new StatusMessages());
}

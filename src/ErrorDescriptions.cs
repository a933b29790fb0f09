using System;
using System.Collections.Generic;

/// <summary>
/// Maps each proxy mode to a resource string. ProxyMode2.Unknown and null are passed to the base
/// constructor.
/// </summary>
internal sealed class ErrorDescriptions : CaseAwareMap<ProxyMode2> {
    /// <summary>
    /// The lazily created shared instance is initialised thread-safely on first use.
    /// </summary>
    private static readonly Lazy<ErrorDescriptions> _instance = new Lazy<ErrorDescriptions>(() => new ErrorDescriptions());

    public ErrorDescriptions()
        : base(new Dictionary<ProxyMode2, string> {
                    { ProxyMode2.Off, ResourceLoader.LookupString(38742) },
                    { ProxyMode2.System, ResourceLoader.LookupString(38726) },
                    { ProxyMode2.Manual, ResourceLoader.LookupString(38817) }
                }, ProxyMode2.Unknown, null) { }
}

using System;
using System.Collections.Generic;

/// <summary>
/// Maps each proxy mode to a resource string. ProxyMode.Unknown and null are passed to the base
/// constructor.
/// </summary>
internal sealed class ErrorDescriptions : CaseAwareMap<ProxyMode> {
    /// <summary>
    /// The lazily created shared instance is initialised thread-safely on first use.
    /// </summary>
    private static readonly Lazy<ErrorDescriptions> _instance = new Lazy<ErrorDescriptions>(() => new ErrorDescriptions());

    public ErrorDescriptions()
        : base(new Dictionary<ProxyMode, string> {
                    { ProxyMode.None, ResourceLoader.LookupString(38742) },
                    { ProxyMode.System, ResourceLoader.LookupString(38726) },
                    { ProxyMode.Manual, ResourceLoader.LookupString(38817) }
                }, ProxyMode.Unknown, null) { }
}

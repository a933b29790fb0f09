/*
 * Supplies display text for the two S3 addressing models, Path and VirtualHost, from resource
 * strings looked up once, when the shared instance is first used; Unknown has no entry.
 */
using System;
using System.Collections.Generic;
using cylelin.lib;

internal sealed class AddressingModelNames
    : CaseAwareMap<S3AddressingModel>
{
    public static AddressingModelNames Instance => lazyInstance.Value;

    private AddressingModelNames()
        : base(
               new Dictionary<S3AddressingModel, string> {
                   { S3AddressingModel.Path, ResourceLoader.LookupString(26033) },
                   { S3AddressingModel.VirtualHost, ResourceLoader.LookupString(25996) },
               }, S3AddressingModel.Unknown, null)
    { }

    private static readonly Lazy<AddressingModelNames> lazyInstance = new Lazy<AddressingModelNames>(() => new AddressingModelNames());
}

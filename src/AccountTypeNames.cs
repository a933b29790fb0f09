/*
 * Supplies display text for account types from a fixed table of resource strings, built once when
 * the shared instance is first requested. The base map receives the table, AccountType.Unknown and
 * null, and Unknown itself has no entry.
 */
using System;
using System.Collections.Generic;
using cylelin.lib;

internal sealed class AccountTypeNames
    : CaseAwareMap<AccountType>
{
    public static AccountTypeNames Instance => lazyInstance.Value;

    /// <summary>
    /// All fourteen resource lookups run inside this private constructor, so the first read of
    /// Instance pays for all of them.
    /// </summary>
    private AccountTypeNames()
        : base(
               new Dictionary<AccountType, string> {
                   { AccountType.Default, ResourceLoader.LookupString(25886) },
                   { AccountType.Compatible, ResourceLoader.LookupString(25866) },
                   { AccountType.China, ResourceLoader.LookupString(26095) },
                   { AccountType.GovCloud, ResourceLoader.LookupString(26074) },
                   { AccountType.GovCloudFips, ResourceLoader.LookupString(26020) },
                   { AccountType.EuropeanSovereignCloud, ResourceLoader.LookupString(38585) },
                   { AccountType.Ec2Role, ResourceLoader.LookupString(38543) },
                   { AccountType.AssumeRole, ResourceLoader.LookupString(38220) },
                   { AccountType.GetSessionToken, ResourceLoader.LookupString(38181) },
                   { AccountType.SSO, ResourceLoader.LookupString(38362) },
                   { AccountType.GovCloudSSO, ResourceLoader.LookupString(38344) },
                   { AccountType.GovCloudFipsSSO, ResourceLoader.LookupString(38295) },
                   { AccountType.EnvironmentVariables, ResourceLoader.LookupString(37991) },
                   { AccountType.ConfigFile, ResourceLoader.LookupString(37946) },
               }, AccountType.Unknown, null)
    { }

    /// <summary>
    /// A Lazy&lt;T&gt; built from a factory alone is thread-safe by default, so concurrent first
    /// reads still create one map.
    /// </summary>
    private static readonly Lazy<AccountTypeNames> lazyInstance = new Lazy<AccountTypeNames>(() => new AccountTypeNames());
}

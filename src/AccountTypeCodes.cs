/*
 * Maps each account type to its numeric value written as a decimal string, through one shared
 * instance that is created lazily.
 */
using System;
using System.Collections.Generic;
using cylelin.lib;

internal sealed class AccountTypeCodes
    : CaseAwareMap<AccountType>
{
    public static AccountTypeCodes Instance => lazyInstance.Value;

    private AccountTypeCodes()
        : base(
               new Dictionary<AccountType, string>(),
               AccountType.Unknown,
               null)
    { }

    /// <summary>
    /// GetValue ignores the empty table; a member whose value is 3 yields "3".
    /// </summary>
    public override string GetValue(AccountType type) => ((int)type).ToString();

    private static readonly Lazy<AccountTypeCodes> lazyInstance = new Lazy<AccountTypeCodes>(() => new AccountTypeCodes());
}

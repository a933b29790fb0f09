using System;
using System.Linq;
using cylelin.lib;

sealed class SettingsHandler : AccountConfigBase
{
    public override string Name => ResourceLoader.LookupString(12281);

    protected override void PrintUsage()
    {
        Console.WriteLine(ResourceLoader.LookupString(11803) + FormatUsage(ResourceLoader.LookupString(11908)) + ResourceLoader.LookupString(11989) + FullCommand + ResourceLoader.LookupString(11675));
    }

    private void PrintAccountHelp(AccountBase account, string accountName)
    {
        var accountType = account.AccountKind;
        Console.WriteLine(ResourceLoader.LookupString(8312) + account.RegionCode + ResourceLoader.LookupString(8330) +
                 FormatUsage(accountName + ResourceLoader.LookupString(16021)) +
                 ResourceLoader.LookupString(3528) + AccountTypeNames[accountType] + ResourceLoader.LookupString(3553));
        Console.WriteLine(ResourceLoader.LookupString(11328) + AccountTypeNames[accountType] + ResourceLoader.LookupString(8225));
        PrintProperties(RequiredPropertiesByAccount[accountType].Concat(OptionalPropertiesByAccount[accountType]).ToArray());
    }

    public override uint Execute(string[] args)
    {
        var selector = new AccountSelector();
        if (!IsParametersCountValid(args, 3u))
            return 160u;

        if (!PatternLookup.TryFindSingle(args[2], out selector.Account))
            return 87u;

        if (args.Length < 4)
        {
            PrintAccountHelp(selector.Account, args[2]);
            return 160u;
        }

        ApplyConfigValues(ParseProperties(args[3], true), selector.Account);

        ProfileStore.SaveItems(ProfileStore.Items.Select(selector.SelectAccount).ToArray());
        return 0u;
    }

    private sealed class AccountSelector
    {
        internal AccountBase Account;

        internal AccountBase SelectAccount(AccountBase account)
        {
            return account.DisplayName == Account.DisplayName ? Account : account;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

sealed class TypeInfoHandler : AccountConfigBase
{
    public override string Name => ResourceLoader.LookupString(12285);

    protected override void PrintUsage()
    {
        Console.WriteLine(ResourceLoader.LookupString(8786) + FormatUsage(ResourceLoader.LookupString(16013)) + ResourceLoader.LookupString(16032) + FullCommand + ResourceLoader.LookupString(15816) +
                 AccountTypeNames.Keys.Aggregate("", FormatAccountTypeLine).TrimEnd());
    }

    private void PrintAccountTypeHelp(AccountType accountType)
    {
        Console.WriteLine(ResourceLoader.LookupString(15193) + AccountTypeNames[accountType] + ResourceLoader.LookupString(15239) +
                 FormatUsage(((int)accountType).ToString() + ResourceLoader.LookupString(3890)) +
                 ResourceLoader.LookupString(3887) + AccountTypeNames[accountType] + ResourceLoader.LookupString(4068));
        PrintMissingProperties(accountType, new Property[1]);
    }

    public override uint Execute(string[] args)
    {
        if (!IsParametersCountValid(args, 3u))
            return 160u;

        var accountType = AccountTypeNames[args[2]];
        if (accountType == AccountType.Unknown)
        {
            Console.WriteLine(ResourceLoader.LookupString(3790));
            return 87u;
        }

        if (args.Length < 4)
        {
            PrintAccountTypeHelp(accountType);
            return 160u;
        }

        var account = AccountBase.Create(accountType);
        if (account == null)
        {
            PrintAccountTypeHelp(accountType);
            return 87u;
        }

        account.RegionCode = args[3];
        account.DisplayName = AppContext.Current.GenerateName();

        var properties = args.Length > 4
                             ? ParseProperties(args[4], true)
                             : new Dictionary<Property, string>();

        foreach (var prop in RequiredPropertiesByAccount[accountType])
        {
            if (!properties.ContainsKey(prop))
            {
                ConsoleWriter.WriteError(ResourceLoader.LookupString(3417) + PropertyNameMap[prop] + ResourceLoader.LookupString(3435));
                PrintAccountTypeHelp(accountType);
                return 87u;
            }
        }

        ApplyConfigValues(properties, account);
        ProfileStore.AddItem(account);

        if (properties.Keys.Contains(Property.IsCurrent) && bool.Parse(properties[Property.IsCurrent]))
        {
            ProfileStore.ActiveItem = account;
            ProfileStore.SaveAll();
        }

        return 0u;
    }

    private string FormatAccountTypeLine(string text, AccountType accountType)
    {
        return string.Format(ResourceLoader.LookupString(3151), text, (int)accountType < 10 ? ResourceLoader.LookupString(3176) : "", (int)accountType, AccountTypeNames[accountType]);
    }
}

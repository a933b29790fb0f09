using System;
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

sealed class AccountTypeListCommand : CommandBase
{
    public override string CommandName => StringTable.bh(12285);

    protected override void WriteTypeList()
    {
        Logger.d(StringTable.bh(8786) + y(StringTable.bh(16013)) + StringTable.bh(16032) + b_ + StringTable.bh(15816) +
                 akw.d.Aggregate("", FormatAccountTypeLine).TrimEnd());
    }

    private void PrintAccountTypeHelp(AccountType accountType)
    {
        Logger.d(StringTable.bh(15193) + akw[accountType] + StringTable.bh(15239) +
                 y(((int)accountType).ToString() + StringTable.bh(3890)) +
                 StringTable.bh(3887) + akw[accountType] + StringTable.bh(4068));
        a(accountType, new Property[1]);
    }

    public override uint Execute(string[] args)
    {
        if (!a(args, 3u))
            return 160u;

        var accountType = AccountIndex.b[args[2]];
        if (accountType == AccountType.Unknown)
        {
            Console.WriteLine(StringTable.bh(3790));
            return 87u;
        }

        if (args.Length < 4)
        {
            PrintAccountTypeHelp(accountType);
            return 160u;
        }

        var account = AccountRecord.f(accountType);
        if (account == null)
        {
            PrintAccountTypeHelp(accountType);
            return 87u;
        }

        account.aqo = args[3];
        account.aqm = xo.a.cbj();

        var properties = args.Length > 4
                             ? d(args[4], true)
                             : new Dictionary<Property, string>();

        foreach (var prop in akz[accountType])
        {
            if (!properties.ContainsKey(prop))
            {
                Logger.b(StringTable.bh(3417) + akx[prop] + StringTable.bh(3435));
                PrintAccountTypeHelp(accountType);
                return 87u;
            }
        }

        e(properties, account);
        SessionStore.j(account);

        if (properties.Keys.Contains(Property.IsCurrent) && bool.Parse(properties[Property.IsCurrent]))
        {
            SessionStore.s = account;
            SessionStore.k();
        }

        return 0u;
    }

    private string FormatAccountTypeLine(string text, AccountType accountType)
    {
        return string.Format(StringTable.bh(3151), text, (int)accountType < 10 ? StringTable.bh(3176) : "", (int)accountType, akw[accountType]);
    }
}

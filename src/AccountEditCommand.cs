using System;
using System.Linq;
using cylelin.lib;

sealed class AccountEditCommand : CommandBase
{
    public override string CommandName => StringTable.bh(12281);

    protected override void WriteSummary()
    {
        Logger.d(StringTable.bh(11803) + y(StringTable.bh(11908)) + StringTable.bh(11989) + b_ + StringTable.bh(11675));
    }

    private void PrintAccountHelp(AccountRecord account, string accountName)
    {
        var accountType = account.aw;
        Logger.d(StringTable.bh(8312) + account.aqo + StringTable.bh(8330) +
                 y(accountName + StringTable.bh(16021)) +
                 StringTable.bh(3528) + akw[accountType] + StringTable.bh(3553));
        Console.WriteLine(StringTable.bh(11328) + akw[accountType] + StringTable.bh(8225));
        b(akz[accountType].Concat(ala[accountType]).ToArray());
    }

    public override uint Execute(string[] args)
    {
        var selector = new AccountSelector();
        if (!a(args, 3u))
            return 160u;

        if (!global::b.aku(args[2], out selector.Account))
            return 87u;

        if (args.Length < 4)
        {
            PrintAccountHelp(selector.Account, args[2]);
            return 160u;
        }

        e(d(args[3], true), selector.Account);

        AccountRecord[] accounts;
        if (!global::b.a(StringTable.bh(3157), out accounts, false))
            return 87u;

        SessionStore.h(accounts.Select(selector.SelectAccount).ToArray());
        return 0u;
    }

    private sealed class AccountSelector
    {
        internal AccountRecord Account;

        internal AccountRecord SelectAccount(AccountRecord account)
        {
            return account.aqm == Account.aqm ? Account : account;
        }
    }
}

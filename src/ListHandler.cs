using System;
using System.Linq;

/// <summary>
/// Prints every account, or those matching the pattern in args[2], with secrets masked.
/// </summary>
sealed class ListHandler : PatternLookup
{
    public override string Name => nameof(ListHandler);

    public override uint Execute(string[] args)
    {
        AccountBase[] accounts = ProfileStore.Items;
        if (args.Length > 2 && !PatternLookup.FindMatches(args[2], out accounts, false))
            return 87u;

        if (!accounts.Any())
            return 87u;

        foreach (var account in accounts)
        {
            Console.WriteLine(account.ToJson(true));
            Console.WriteLine();
        }
        return 0u;
    }
}

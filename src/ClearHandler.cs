using System.Linq;

/// <summary>
/// Removes the one account named in args[2] from the accounts file.
/// </summary>
sealed class ClearHandler : PatternLookup
{
    public override string Name => nameof(ClearHandler);

    protected override uint RequiredArgumentCount => 3u;

    public override uint Execute(string[] args)
    {
        AccountBase account;
        if (!PatternLookup.TryFindSingle(args[2], out account))
            return 87u;

        ProfileStore.SaveItems(ProfileStore.Items.Where(x => x.DisplayName != account.DisplayName).ToArray());
        return 0u;
    }
}

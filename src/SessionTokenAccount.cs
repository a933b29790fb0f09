using System.Collections.Generic;
using cylelin.lib;

/// <summary>
/// An account whose keys come from a session token of another account.
/// </summary>
internal sealed class SessionTokenAccount : DeferredAccount
{
    public override AccountType AccountKind
    {
        get
        {
            return AccountType.GetSessionToken;
        }
    }

    protected override string Serialize()
    {
        return string.Empty;
    }

    protected override void Deserialize(string value)
    {
    }

    protected override void FillDictionary(Dictionary<string, object> dict, bool isExporting)
    {
    }
}

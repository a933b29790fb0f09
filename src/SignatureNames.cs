/// <summary>
/// A single, lazily built map pairing Sig.V2 and Sig.V4 with looked-up names, passing Sig.Unknown
/// and null as the base constructor's extra arguments; Lazy builds it once.
/// </summary>
internal sealed class SignatureNames : CaseAwareMap<cylelin.lib.Sig>
{
    public static SignatureNames Instance => lazyInstance.Value;

    private SignatureNames() : base(new System.Collections.Generic.Dictionary<cylelin.lib.Sig, string>
    {
        {cylelin.lib.Sig.V2, ResourceLoader.LookupString(43100)},
        {cylelin.lib.Sig.V4, ResourceLoader.LookupString(52689)},
    }, cylelin.lib.Sig.Unknown, null)
    {
    }
    private static readonly System.Lazy<SignatureNames> lazyInstance = new System.Lazy<SignatureNames>(() => new SignatureNames());
}

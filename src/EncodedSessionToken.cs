/// <summary>
/// Token whose key is StringUtil.Decode applied to the encoded text.
/// </summary>
internal sealed class EncodedSessionToken : SessionToken {
    public EncodedSessionToken(string encoded) : base(StringUtil.Decode(encoded)) {
    }
}

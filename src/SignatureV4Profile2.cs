using cylelin.lib;

/// <summary>
/// Only supports Sig4
/// </summary>
sealed class SignatureV4Profile2 : CacheKey
{
	/// <summary>
	/// Fixes the signature version at construction; settings made afterwards can still change it.
	/// </summary>
	public SignatureV4Profile2()
	{
		signatureVersion = Sig.V4;
	}
}

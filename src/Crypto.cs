using System;

/// <summary>
/// Encrypts account keys with the passphrase, in the scheme of the account's encryption version.
/// </summary>
internal static class Crypto
{
	public static string Encrypt(string plainText, string password, int version)
	{
		switch (version)
		{
		case 4:
			return StringCipher.Encrypt(plainText, password);
		case 5:
			return PasswordCrypto.EncryptString(plainText, password);
		}
		throw new ArgumentOutOfRangeException("version", version, null);
	}

	/// <summary>
	/// A wrong passphrase gives null.
	/// </summary>
	public static string Decrypt(string cipherText, string password, int version)
	{
		switch (version)
		{
		case 4:
			return StringCipher.Decrypt(cipherText, password);
		case 5:
			return PasswordCrypto.DecryptString(cipherText, password);
		}
		throw new ArgumentOutOfRangeException("version", version, null);
	}
}

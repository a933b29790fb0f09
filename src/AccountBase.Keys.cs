using System;

internal abstract partial class AccountBase
{
	/// <summary>
	/// Decrypts both stored keys with the current passphrase. The plaintext is kept only when both
	/// decrypt; a wrong passphrase or corrupt ciphertext gives false.
	/// </summary>
	private bool TryDecryptKeys()
	{
		string access;
		string secret;
		try
		{
			access = Crypto.Decrypt(this.encryptedAccessKey, this.encryptionKey, this.encryptionVersion);
			secret = Crypto.Decrypt(this.encryptedSecretKey, this.encryptionKey, this.encryptionVersion);
		}
		catch (Exception exception)
		{
			if (!AccountBase.IsDecryptionError(exception))
			{
				throw;
			}
			return false;
		}
		if (string.IsNullOrEmpty(access) || string.IsNullOrEmpty(secret))
		{
			return false;
		}
		this.accessKey = access;
		this.secretKey = secret;
		return true;
	}

	/// <summary>
	/// Keys read from an older file are encrypted again with version 5, so the next save
	/// writes them in the new form.
	/// </summary>
	private void OnKeysDecrypted()
	{
		if (this.encryptionVersion != 5)
		{
			this.encryptionVersion = 5;
			this.SetEncryptionKey(this.encryptionKey, true);
		}
	}
}

/*
 * Holds the settings and credentials of one storage account and turns them into XML, a dictionary
 * and formatted text, or rebuilds them from that XML. The access and secret keys live twice: as
 * plain text and as ciphertext produced by Crypto.Encrypt under the current encryption key and
 * version. FromXml restores only the ciphertext, so callers run Validate before using the plain
 * keys; Validate may raise the static Validating and Changed events to ask for a key. Create maps
 * an AccountType to a concrete subclass, and equality and hashing compare the same set of members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using cylelin.lib;

internal abstract partial class AccountBase
{
	/// <summary>
	/// Raised once per attempt while Validate asks for an encryption key; the handler fills Reason
	/// or sets IsCancelled on the args it receives.
	/// </summary>
	public static event StatusHandler Validating;

	/// <summary>
	/// Raised by Validate after each key that fails to decrypt the stored keys, before it asks
	/// again.
	/// </summary>
	public static event EventHandler Changed;

	public abstract AccountType AccountKind { get; }

	public abstract bool IsLegacy { get; }

	public abstract bool RequiresSignature { get; }

	public abstract CacheKey[] Endpoints { get; }

	public abstract string ResolveHost(string bucketName);

	public abstract string ResolveObjectUrl(string path);

	protected abstract void FillDictionary(Dictionary<string, object> dictionary, bool hideSecrets);

	public virtual bool ConstantTable
	{
		get
		{
			return this.constantTable;
		}
		set
		{
			this.constantTable = value;
		}
	}

	public virtual bool IsSecure
	{
		get
		{
			return this.isSecure;
		}
		set
		{
			this.isSecure = value;
		}
	}

	public virtual string AccessKey
	{
		get
		{
			return this.accessKey;
		}
		set
		{
			// The key is trimmed before encryption, so surrounding spaces never reach the
			// ciphertext; null stays null.
			this.accessKey = ((value == null) ? null : value.Trim());
			// Encrypts under whatever EncryptionKey holds now. If the encryption key is set later,
			// SetEncryptionKey re-encrypts non-empty keys, so the two setters may run in either
			// order.
			this.encryptedAccessKey = Crypto.Encrypt(this.accessKey, this.EncryptionKey, this.encryptionVersion);
		}
	}

	public virtual string SecretKey
	{
		get
		{
			return this.secretKey;
		}
		set
		{
			this.secretKey = ((value == null) ? null : value.Trim());
			this.encryptedSecretKey = Crypto.Encrypt(this.secretKey, this.EncryptionKey, this.encryptionVersion);
		}
	}

	public virtual string SessionToken
	{
		get
		{
			return this.sessionToken;
		}
		set
		{
			this.sessionToken = value;
		}
	}

	public bool HasNoCredentials
	{
		get
		{
			return string.IsNullOrEmpty(this.accessKey) || string.IsNullOrEmpty(this.secretKey);
		}
	}

	/// <summary>
	/// Returns true at once when either stored ciphertext is empty, because there is nothing to
	/// decrypt. With noPrompt it makes a single attempt with the current key. Otherwise it loops:
	/// it raises Validating with fresh args, tries the returned Reason as the key, and raises
	/// Changed on failure. The loop ends on success, on cancellation (result false), or at once
	/// with a logged warning and false if either event has no subscriber.
	/// </summary>
	public virtual bool Validate(bool noPrompt = false)
	{
		if (string.IsNullOrEmpty(this.encryptedAccessKey) || string.IsNullOrEmpty(this.encryptedSecretKey))
		{
			return true;
		}
		bool decrypted = this.TryDecryptKeys();
		if (decrypted)
		{
			this.OnKeysDecrypted();
		}
		if (noPrompt)
		{
			return decrypted;
		}
		while (!decrypted)
		{
			if (Validating == null || Changed == null)
			{
				LogWriter.LogWarning(ResourceLoader.LookupString(27857));
				return false;
			}
			ConfirmMessageEventArgs args = new ConfirmMessageEventArgs();
			Validating(this, args);
			if (args.IsCancelled)
			{
				break;
			}
			// Passes false so the stored ciphertexts are left as read; the attempt that follows
			// decrypts those same values with the candidate key.
			this.SetEncryptionKey(args.Reason, false);
			decrypted = this.TryDecryptKeys();
			if (!decrypted)
			{
				Changed(this, EventArgs.Empty);
			}
		}
		if (decrypted)
		{
			this.OnKeysDecrypted();
		}
		return decrypted;
	}

	/// <summary>
	/// The is checks also match subclasses, so an ArgumentNullException counts because it derives
	/// from ArgumentException; any unrelated exception type gives false.
	/// </summary>
	private static bool IsDecryptionError(Exception exception)
	{
		return exception is CryptographicException || exception is FormatException || exception is ArgumentException || exception is OverflowException;
	}

	public string EncryptionKey
	{
		get
		{
			return this.encryptionKey;
		}
		set
		{
			this.SetEncryptionKey(value, true);
		}
	}

	private void SetEncryptionKey(string key, bool reencrypt)
	{
		// Null or empty maps to the NoEncryptionKey value, which is what HasEncryptionKey tests
		// against.
		this.encryptionKey = (string.IsNullOrEmpty(key) ? NoEncryptionKey : key);
		if (reencrypt)
		{
			// Empty plain keys are skipped, so their previous ciphertext stays as it was instead
			// of being replaced.
			if (!string.IsNullOrEmpty(this.accessKey))
			{
				this.encryptedAccessKey = Crypto.Encrypt(this.accessKey, this.encryptionKey, this.encryptionVersion);
			}
			if (!string.IsNullOrEmpty(this.secretKey))
			{
				this.encryptedSecretKey = Crypto.Encrypt(this.secretKey, this.encryptionKey, this.encryptionVersion);
			}
		}
	}

	public bool HasEncryptionKey
	{
		get
		{
			return this.EncryptionKey != NoEncryptionKey;
		}
	}

	public string Note
	{
		get
		{
			if (this.note == null)
			{
				return null;
			}
			// The setter already trims, so this second trim only matters for the initial empty
			// string, which it returns unchanged.
			return this.note.Trim();
		}
		set
		{
			this.note = ((value == null) ? null : value.Trim());
		}
	}

	protected virtual string ProxyUrl
	{
		get
		{
			return this.proxyUrl;
		}
		set
		{
			this.proxyUrl = value;
		}
	}

	public BucketEntry[] Rules
	{
		get
		{
			// Both the getter and the setter normalize through RemoveNullsAndNormalize, so null
			// entries never reach callers or storage.
			return ItemArrayExtensions.RemoveNullsAndNormalize(this.rules);
		}
		set
		{
			this.rules = ItemArrayExtensions.RemoveNullsAndNormalize(value);
		}
	}

	public void RemoveRule(BucketEntry rule)
	{
		// Except gives set semantics under BucketEntry's equality: every entry equal to rule is
		// removed, and duplicates among the remaining rules collapse to one.
		this.Rules = Enumerable.ToArray<BucketEntry>(Enumerable.Except<BucketEntry>(this.Rules, new BucketEntry[]
		{
			rule
		}));
	}

	public bool IsAmazonHost
	{
		get
		{
			// Only CompatibleProvider instances qualify; the host comes from ResolveHost with an
			// empty bucket name and is checked for a resource substring.
			return this is CompatibleProvider && this.ResolveHost(string.Empty).Contains(ResourceLoader.LookupString(25962));
		}
	}

	public static AccountBase Create(AccountType accountType)
	{
		switch (accountType)
		{
		case AccountType.Default:
			return new AmazonProvider();
		case AccountType.Compatible:
			return new CompatibleProvider();
		case AccountType.China:
			return new ChinaProvider();
		case AccountType.GovCloud:
			return new GovCloudAccount();
		case AccountType.EuropeanSovereignCloud:
			return new EuropeanSovereignAccount();
		case AccountType.Ec2Role:
			return new Ec2RoleCredentialSource();
		case AccountType.EnvironmentVariables:
			return new EnvironmentCredentialSource();
		case AccountType.ConfigFile:
			return new ConfigFileCredentialSource();
		case AccountType.GovCloudFips:
			return new GovCloudFipsAccount();
		case AccountType.AssumeRole:
			return new AssumeRoleCredentials();
		case AccountType.GetSessionToken:
			return new SessionTokenAccount();
		case AccountType.SSO:
			return new SsoAccount();
		case AccountType.GovCloudSSO:
			return new GovCloudSsoAccount();
		case AccountType.GovCloudFipsSSO:
			return new GovCloudFipsSsoAccount();
		}
		// An unmapped AccountType is logged and yields null, so callers must handle a null
		// account.
		LogWriter.LogWarning(string.Format(ResourceLoader.LookupString(25941), accountType));
		return null;
	}

	public virtual string CompatibleHost
	{
		get
		{
			return this.compatibleHost;
		}
		set
		{
			this.compatibleHost = value;
		}
	}

	public virtual string CredentialSource
	{
		get
		{
			return this.credentialSource;
		}
	}

	public virtual Sig SignatureVersion
	{
		get
		{
			return this.signatureVersion;
		}
		set
		{
			this.signatureVersion = value;
		}
	}

	public virtual S3AddressingModel AddressingModel
	{
		get
		{
			return this.addressingModel;
		}
		set
		{
			this.addressingModel = value;
		}
	}

	public virtual string SchemeName
	{
		get
		{
			return ResourceLoader.LookupString(25888);
		}
	}

	public virtual string DomainSuffix
	{
		get
		{
			return ResourceLoader.LookupString(25900);
		}
	}

	public virtual string BuildHost(string scheme, string region)
	{
		// Joins scheme, region and DomainSuffix with the same separator, for example scheme,
		// separator, region, separator, suffix.
		return scheme + ResourceLoader.LookupString(25868) + region + ResourceLoader.LookupString(25868) + this.DomainSuffix;
	}

	public static string ResolveRegion(string region)
	{
		// Prefix tests ignore case and culture. A null region, or one matching neither prefix,
		// falls through to the default value.
		if (region != null && region.StartsWith(ResourceLoader.LookupString(25269), StringComparison.InvariantCultureIgnoreCase))
		{
			return ResourceLoader.LookupString(24895);
		}
		if (region != null && region.StartsWith(ResourceLoader.LookupString(25279), StringComparison.InvariantCultureIgnoreCase))
		{
			return ResourceLoader.LookupString(24910);
		}
		return ResourceLoader.LookupString(25260);
	}

	public static string BuildUrlWithRegion(string scheme, string region)
	{
		// The region appears twice: first as given, then after mapping through ResolveRegion.
		return scheme + ResourceLoader.LookupString(24864) + region + ResourceLoader.LookupString(24864) + AccountBase.ResolveRegion(region);
	}

	public virtual string BuildEndpoint(string scheme, string region)
	{
		return scheme + ResourceLoader.LookupString(24857) + region + ResourceLoader.LookupString(25042) + this.DomainSuffix;
	}

	public virtual bool IsEndpointChanged(string bucketName)
	{
		// PrimaryEndpoint reads Endpoints[0], so a subclass that returns an empty array makes this
		// throw IndexOutOfRangeException.
		return this.PrimaryEndpoint.BucketName != bucketName;
	}

	public virtual string SigningName
	{
		get
		{
			return ResourceLoader.LookupString(24672);
		}
		set
		{
			// The base class has a fixed signing name; assigning one here always throws.
			throw new NotImplementedException(ResourceLoader.LookupString(39581));
		}
	}

	public virtual string ProviderName
	{
		get
		{
			return ResourceLoader.LookupString(39283);
		}
	}

	public virtual string DefaultScheme
	{
		get
		{
			return Uri.UriSchemeHttps;
		}
	}

	public CacheKey PrimaryEndpoint
	{
		get
		{
			return this.Endpoints[0];
		}
	}

	public bool HasMultipleEndpoints
	{
		get
		{
			return this.Endpoints.Length > 1;
		}
	}

	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		// One format string is reused for every simple element, with the element name as argument
		// 0 and its value as argument 1.
		string element = ResourceLoader.LookupString(39265);
		stringBuilder.AppendFormat(ResourceLoader.LookupString(39237), ResourceLoader.LookupString(39247));
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39238), SecurityElement.Escape(this.DisplayName));
		// The account type is written as its integer value, which FromXml converts back with
		// int.Parse and a cast.
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39322), (int)this.AccountKind);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39391), SecurityElement.Escape(this.RegionCode));
		// Booleans are formatted as True or False, which bool.Parse in FromXml accepts, so these
		// values survive a round trip.
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39329), this.ConstantTable);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39229), this.ClientOptions.Describe());
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39208), this.UseDualStack);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39341), this.SupportsVersioning);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39418), this.UseTransferAcceleration);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39039), this.SignPayload);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39170), this.IgnoreCertErrors);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39384), this.VerifySsl);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39310), this.UseChunkedEncoding);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39370), this.IsSecure);
		// Only the encrypted key forms are written; the plain keys never appear in the XML.
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39248), this.encryptedAccessKey);
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39223), this.encryptedSecretKey);
		if (!(this is RefreshableCredentials) && !string.IsNullOrEmpty(this.SessionToken))
		{
			// Written without SecurityElement.Escape, unlike the text fields, and skipped for
			// RefreshableCredentials.
			stringBuilder.AppendFormat(element, ResourceLoader.LookupString(38995), this.SessionToken);
		}
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(39005), SecurityElement.Escape(this.Description));
		// Stored so FromXml can restore the version that the ciphertexts above were produced with.
		stringBuilder.AppendFormat(element, ResourceLoader.LookupString(38988), this.encryptionVersion.ToString());
		if (!string.IsNullOrEmpty(this.Note))
		{
			stringBuilder.AppendFormat(element, ResourceLoader.LookupString(38736), SecurityElement.Escape(this.Note));
		}
		if (Enumerable.Count<BucketEntry>(this.Rules) > 0)
		{
			// Rules are wrapped in their own container element, and each rule writes its own XML
			// through ToXmlElement.
			stringBuilder.AppendFormat(ResourceLoader.LookupString(39237), ResourceLoader.LookupString(38606));
			stringBuilder.Append(string.Join(null, Enumerable.Select<BucketEntry, string>(this.Rules, (BucketEntry rule) => rule.ToXmlElement())));
			stringBuilder.AppendFormat(ResourceLoader.LookupString(38590), ResourceLoader.LookupString(38606));
		}
		// The host element is written only when AccountKind is Compatible, while FromXml reads it
		// only for CompatibleProvider instances.
		if (AccountType.Compatible == this.AccountKind)
		{
			stringBuilder.AppendFormat(element, ResourceLoader.LookupString(38242), SecurityElement.Escape(this.CompatibleHost));
		}
		if (!string.IsNullOrEmpty(this.ProxyUrl))
		{
			stringBuilder.AppendFormat(element, ResourceLoader.LookupString(38251), SecurityElement.Escape(this.ProxyUrl));
		}
		if (!string.IsNullOrEmpty(this.Comment))
		{
			stringBuilder.AppendFormat(element, ResourceLoader.LookupString(36063), SecurityElement.Escape(this.Comment));
		}
		stringBuilder.AppendFormat(ResourceLoader.LookupString(38590), ResourceLoader.LookupString(39247));
		return stringBuilder.ToString();
	}

	public static AccountBase FromXml(string xml)
	{
		XmlElement root = XmlLoader.Parse(xml).DocumentElement;
		XmlElement typeElement = root[ResourceLoader.LookupString(35629)];
		// A missing type element means AccountType.Default. An unmapped number makes Create return
		// null, and the next assignment then throws.
		AccountBase account = AccountBase.Create((typeElement == null) ? AccountType.Default : (AccountType)int.Parse(typeElement.InnerText));
		// Writes the ciphertext fields directly, bypassing the setters, so the plain keys stay
		// unset until Validate decrypts them. Both elements must be present, or InnerText is read
		// from null and throws.
		account.encryptedAccessKey = root[ResourceLoader.LookupString(35604)].InnerText;
		account.encryptedSecretKey = root[ResourceLoader.LookupString(35596)].InnerText;
		XmlElement tokenElement = root[ResourceLoader.LookupString(35826)];
		account.SessionToken = ((tokenElement == null) ? null : tokenElement.InnerText);
		XmlElement nameElement = root[ResourceLoader.LookupString(35794)];
		account.DisplayName = ((nameElement == null) ? null : nameElement.InnerText);
		XmlElement commentElement = root[ResourceLoader.LookupString(35807)];
		account.Comment = ((commentElement == null) ? null : commentElement.InnerText);
		// The region and the client-options elements are also required; every boolean below is
		// optional and keeps its field default when absent.
		account.RegionCode = root[ResourceLoader.LookupString(35771)].InnerText;
		account.ClientOptions = ProxyOptions.FromXml(root[ResourceLoader.LookupString(35776)]);
		if (root[ResourceLoader.LookupString(35775)] != null)
		{
			account.ConstantTable = bool.Parse(root[ResourceLoader.LookupString(35775)].InnerText);
		}
		if (root[ResourceLoader.LookupString(35449)] != null)
		{
			account.UseDualStack = bool.Parse(root[ResourceLoader.LookupString(35449)].InnerText);
		}
		if (root[ResourceLoader.LookupString(35411)] != null)
		{
			account.SupportsVersioning = bool.Parse(root[ResourceLoader.LookupString(35411)].InnerText);
		}
		if (root[ResourceLoader.LookupString(35406)] != null)
		{
			account.UseTransferAcceleration = bool.Parse(root[ResourceLoader.LookupString(35406)].InnerText);
		}
		if (root[ResourceLoader.LookupString(35363)] != null)
		{
			account.SignPayload = bool.Parse(root[ResourceLoader.LookupString(35363)].InnerText);
		}
		if (root[ResourceLoader.LookupString(35540)] != null)
		{
			account.IgnoreCertErrors = bool.Parse(root[ResourceLoader.LookupString(35540)].InnerText);
		}
		if (root[ResourceLoader.LookupString(35532)] != null)
		{
			account.VerifySsl = bool.Parse(root[ResourceLoader.LookupString(35532)].InnerText);
		}
		if (root[ResourceLoader.LookupString(35471)] != null)
		{
			account.UseChunkedEncoding = bool.Parse(root[ResourceLoader.LookupString(35471)].InnerText);
		}
		if (root[ResourceLoader.LookupString(35240)] != null)
		{
			account.IsSecure = bool.Parse(root[ResourceLoader.LookupString(35240)].InnerText);
		}
		XmlElement descriptionElement = root[ResourceLoader.LookupString(48691)];
		account.Description = ((descriptionElement == null) ? null : descriptionElement.InnerText);
		XmlElement versionElement = root[ResourceLoader.LookupString(48776)];
		// An absent or empty version reads as 1, whereas a newly constructed account uses 5.
		if (string.IsNullOrEmpty((versionElement == null) ? null : versionElement.InnerText))
		{
			account.encryptionVersion = 1;
		}
		else
		{
			account.encryptionVersion = int.Parse(root[ResourceLoader.LookupString(48776)].InnerText);
		}
		XmlElement noteElement = root[ResourceLoader.LookupString(48492)];
		account.Note = ((noteElement == null) ? null : noteElement.InnerText);
		if (root[ResourceLoader.LookupString(48460)] != null)
		{
			// Each child node of the rules container becomes one BucketEntry, and the Rules setter
			// drops any nulls.
			account.Rules = Enumerable.ToArray<BucketEntry>(Enumerable.Select<XmlNode, BucketEntry>(Enumerable.Cast<XmlNode>(root[ResourceLoader.LookupString(48460)].ChildNodes), (XmlNode node) => BucketEntry.FromXmlNode(node)));
		}
		CompatibleProvider compatible = account as CompatibleProvider;
		if (compatible != null)
		{
			XmlElement hostElement = root[ResourceLoader.LookupString(48444)];
			compatible.CompatibleHost = ((hostElement == null) ? null : hostElement.InnerText);
		}
		XmlElement proxyElement = root[ResourceLoader.LookupString(45354)];
		account.ProxyUrl = ((proxyElement == null) ? null : proxyElement.InnerText);
		return account;
	}

	public Dictionary<string, object> ToDictionary(bool hideSecrets = true)
	{
		// Starts with type name, region and display name. FillDictionary, supplied by the
		// subclass, then adds its own entries.
		Dictionary<string, object> dictionary = new Dictionary<string, object>
		{
			[ResourceLoader.LookupString(45280)] = AccountTypeNames.Instance[this.AccountKind],
			[ResourceLoader.LookupString(45264)] = this.RegionCode,
			[ResourceLoader.LookupString(45258)] = this.DisplayName
		};
		this.FillDictionary(dictionary, hideSecrets);
		if (this.HasEncryptionKey)
		{
			// The encryption key always appears masked, whatever hideSecrets says, and only when
			// one is set.
			dictionary[ResourceLoader.LookupString(45246)] = this.MaskSecret(this.EncryptionKey, true);
		}
		dictionary[ResourceLoader.LookupString(45216)] = this.ConstantTable;
		dictionary[ResourceLoader.LookupString(45041)] = ValueTable.Instance[this.ClientOptions.StatusCode];
		ServerConfig proxy = this.ClientOptions.Proxy;
		string proxyText = (proxy == null) ? null : proxy.Describe(hideSecrets);
		if (proxyText == null)
		{
			// Used when there is no proxy or when its Describe returns null.
			proxyText = ResourceLoader.LookupString(45013);
		}
		dictionary[ResourceLoader.LookupString(45035)] = proxyText;
		// AddExtraFields uses Add, which throws if FillDictionary has already put the same key;
		// Description goes in last through the indexer, which overwrites instead.
		this.AddExtraFields(dictionary, hideSecrets);
		dictionary[ResourceLoader.LookupString(44993)] = this.Description;
		return dictionary;
	}

	/// <summary>
	/// Subclasses can override this to change the extra flags; the rules entry is added only when
	/// at least one rule exists.
	/// </summary>
	protected virtual void AddExtraFields(Dictionary<string, object> dictionary, bool hideSecrets)
	{
		dictionary.Add(ResourceLoader.LookupString(44798), this.UseDualStack);
		dictionary.Add(ResourceLoader.LookupString(44776), this.SupportsVersioning);
		dictionary.Add(ResourceLoader.LookupString(44413), this.SignPayload);
		dictionary.Add(ResourceLoader.LookupString(44696), this.IgnoreCertErrors);
		if (this.Rules.Any<BucketEntry>())
		{
			dictionary.Add(ResourceLoader.LookupString(43941), this.Rules);
		}
	}

	public string ToJson(bool hideSecrets)
	{
		return DictionaryExtensions.ToFormattedString<object>(this.ToDictionary(hideSecrets), 0, false, ResourceLoader.LookupString(43923), null, false);
	}

	protected string MaskSecret(string secret, bool mask)
	{
		if (!mask)
		{
			return secret;
		}
		// The mask is a fixed 20 asterisks, so it does not reveal the secret's length.
		return new string('*', 20);
	}

	public override bool Equals(object other)
	{
		if (other == null)
		{
			return false;
		}
		// other is typed object, so this is a reference comparison and does not call the
		// overloaded operator.
		if (this == other)
		{
			return true;
		}
		// Requires the exact same runtime type, so a subclass instance never equals a base-typed
		// instance with the same values.
		if (other.GetType() != base.GetType())
		{
			return false;
		}
		return this.MembersEqual((AccountBase)other);
	}

	/// <summary>
	/// Unlike Equals, this does not check the runtime type; only the members compared in
	/// MembersEqual decide the result.
	/// </summary>
	public bool IsEqualTo(AccountBase other)
	{
		if ((object)other == null)
		{
			return false;
		}
		// Casting to object forces reference comparison; using the overloaded == here would call
		// IsEqualTo again and recurse.
		if (this == (object)other)
		{
			return true;
		}
		return this.MembersEqual(other);
	}

	private bool MembersEqual(AccountBase other)
	{
		// Compares the plain keys, not the ciphertexts. Note, Rules, Description, Comment,
		// ClientOptions and the encryption key are not part of equality.
		return string.Equals(this.DisplayName, other.DisplayName) && string.Equals(this.RegionCode, other.RegionCode) && this.ConstantTable == other.ConstantTable && this.AccessKey == other.AccessKey && this.SecretKey == other.SecretKey && this.SessionToken == other.SessionToken && this.ProxyUrl == other.ProxyUrl && this.AccountKind == other.AccountKind && this.CompatibleHost == other.CompatibleHost && this.CredentialSource == other.CredentialSource && this.RequiresSignature == other.RequiresSignature && this.SignatureVersion == other.SignatureVersion && this.AddressingModel == other.AddressingModel && this.UseDualStack == other.UseDualStack && this.SupportsVersioning == other.SupportsVersioning && this.UseTransferAcceleration == other.UseTransferAcceleration && this.SignPayload == other.SignPayload && this.IgnoreCertErrors == other.IgnoreCertErrors && this.VerifySsl == other.VerifySsl && this.UseChunkedEncoding == other.UseChunkedEncoding && this.IsSecure == other.IsSecure;
	}

	public override int GetHashCode()
	{
		unchecked
		{
			// Each step multiplies by 16777619 and XORs in the next member's hash; unchecked lets
			// the product wrap on overflow instead of throwing.
			int hash = -2128831035 * 16777619;
			// Hashes exactly the members that MembersEqual compares, so equal accounts produce
			// equal hashes. Changing any of them after an account is placed in a hashed collection
			// breaks lookups.
			hash ^= ((this.DisplayName == null) ? 0 : this.DisplayName.GetHashCode());
			hash = hash * 16777619 ^ ((this.RegionCode == null) ? 0 : this.RegionCode.GetHashCode());
			hash = hash * 16777619 ^ this.ConstantTable.GetHashCode();
			hash = hash * 16777619 ^ ((this.AccessKey == null) ? 0 : this.AccessKey.GetHashCode());
			hash = hash * 16777619 ^ ((this.SecretKey == null) ? 0 : this.SecretKey.GetHashCode());
			hash = hash * 16777619 ^ ((this.SessionToken == null) ? 0 : this.SessionToken.GetHashCode());
			hash = hash * 16777619 ^ ((this.ProxyUrl == null) ? 0 : this.ProxyUrl.GetHashCode());
			hash = hash * 16777619 ^ this.AccountKind.GetHashCode();
			hash = hash * 16777619 ^ ((this.CompatibleHost == null) ? 0 : this.CompatibleHost.GetHashCode());
			hash = hash * 16777619 ^ ((this.CredentialSource == null) ? 0 : this.CredentialSource.GetHashCode());
			hash = hash * 16777619 ^ this.RequiresSignature.GetHashCode();
			hash = hash * 16777619 ^ this.SignatureVersion.GetHashCode();
			hash = hash * 16777619 ^ this.AddressingModel.GetHashCode();
			hash = hash * 16777619 ^ this.UseDualStack.GetHashCode();
			hash = hash * 16777619 ^ this.SupportsVersioning.GetHashCode();
			hash = hash * 16777619 ^ this.UseTransferAcceleration.GetHashCode();
			hash = hash * 16777619 ^ this.SignPayload.GetHashCode();
			hash = hash * 16777619 ^ this.IgnoreCertErrors.GetHashCode();
			hash = hash * 16777619 ^ this.VerifySsl.GetHashCode();
			hash = hash * 16777619 ^ this.UseChunkedEncoding.GetHashCode();
			hash = hash * 16777619 ^ this.IsSecure.GetHashCode();
			return hash;
		}
	}

	public static bool operator ==(AccountBase left, AccountBase right)
	{
		if ((object)left != null)
		{
			// A non-null left side delegates to IsEqualTo, which returns false for a null right
			// side; two nulls compare equal.
			return left.IsEqualTo(right);
		}
		return (object)right == null;
	}

	public static bool operator !=(AccountBase left, AccountBase right)
	{
		return !(left == right);
	}

	static AccountBase()
	{
		// Runs before the first instance is created, so the encryptionKey field initializer below
		// already sees this value.
		NoEncryptionKey = ResourceLoader.LookupString(43636);
	}

	protected AccountBase()
	{
	}

	/// <summary>
	/// New accounts encrypt with version 5; FromXml overwrites this with the stored version, or
	/// with 1 when none is stored.
	/// </summary>
	private int encryptionVersion = 5;

	private bool constantTable = true;

	public ProxyOptions ClientOptions = new ProxyOptions();

	public bool UseDualStack = true;

	public bool SupportsVersioning = true;

	public bool SignPayload = true;

	public bool VerifySsl = true;

	public bool UseChunkedEncoding = true;

	private bool isSecure = true;

	public bool AllowRetry = true;

	/// <summary>
	/// Starts as the no-key value, so HasEncryptionKey is false until a real key is set.
	/// </summary>
	private string encryptionKey = NoEncryptionKey;

	private string note = string.Empty;

	/// <summary>
	/// Starts as an empty array, not null, so Rules and the rule checks in ToXml and AddExtraFields
	/// work on a fresh account.
	/// </summary>
	private BucketEntry[] rules = new BucketEntry[0];

	private Sig signatureVersion = Sig.V4;

	private S3AddressingModel addressingModel = S3AddressingModel.VirtualHost;

	private static readonly string NoEncryptionKey;

	public string DisplayName;

	public string Comment;

	public string RegionCode;

	public bool UseTransferAcceleration;

	public bool IgnoreCertErrors;

	private string accessKey;

	/// <summary>
	/// The ciphertext form that ToXml writes and Validate decrypts; it is refreshed whenever the
	/// plain key or the encryption key is set.
	/// </summary>
	private string encryptedAccessKey;

	private string secretKey;

	private string encryptedSecretKey;

	private string sessionToken;

	public bool IsActive;

	public string Description;

	private string proxyUrl;

	private string compatibleHost;

	private readonly string credentialSource;
}

/*
 * Holds a user-supplied host, signing name, signature version, addressing model, account settings
 * and options set. Most of them are persisted through ProxyUrl as Base64 of UTF-8 XML: reading
 * ProxyUrl calls Serialize, and assigning it calls Deserialize, which overwrites only the fields
 * whose elements are present. Endpoints and ResolveHost both read account, so a Deserialize that
 * replaces account changes the regions and the regional host together. FillDictionary and
 * AddExtraFields copy the state into a dictionary, masking keys on request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using cylelin.lib;

// ReSharper disable once CheckNamespace
internal sealed class CompatibleProvider : AccountBase
{
    #region Fields ////////////////////////////////////////////////////////////
    /// <summary>
    /// Element names shared by Serialize and Deserialize; changing one changes the stored format,
    /// and strings written under the old name would no longer be read back.
    /// </summary>
    private static readonly string RootElement = ResourceLoader.DecodeString2(37316);
    private static readonly string SigningNameElement = ResourceLoader.DecodeString2(37257);
    private static readonly string SignatureVersionElement = ResourceLoader.DecodeString2(36917);
    private static readonly string SettingsElement = ResourceLoader.DecodeString2(36915);
    private static readonly string AddressingModelElement = ResourceLoader.DecodeString2(34489);

    private string host;
    private string signingName;
    private bool secure;
    private S3AddressingModel addressingModel;

    public AccountSettings account = new AccountSettings();
    public LineSet options = new LineSet();
    #endregion Fields


    #region Properties ////////////////////////////////////////////////////////
    /// <summary>
    /// Sig.V4 stays in place when a stored string has no signature version element.
    /// </summary>
    private Sig signatureVersion = Sig.V4;
    public override AccountType AccountKind => AccountType.Compatible;

    protected override string ProxyUrl
    {
        get { return Serialize(); }
        set { Deserialize(value); }
    }

    public override string CompatibleHost
    {
        get { return host; }
        // The stored value has passed through SafeTrim, so the getter may not return exactly what was
        // assigned. Deserialize also goes through this path.
        set { host = AppContext.Current.SafeTrim(value); }
    }

    public override string SigningName
    {
        get { return signingName; }
        set { signingName = AppContext.Current.SafeTrim(value); }
    }

    public override bool IsSecure
    {
        get { return secure; }
        set { secure = value; }
    }

    /// <summary>
    /// The scheme follows ConstantTable; IsSecure is not read here.
    /// </summary>
    public override string DefaultScheme
    {
        get { return ConstantTable ? Uri.UriSchemeHttps : Uri.UriSchemeHttp; }
    }

    public override bool IsLegacy => false;
    public override bool RequiresSignature => false;

    public override Sig SignatureVersion
    {
        get { return signatureVersion; }
        set { signatureVersion = value; }
    }

    public override S3AddressingModel AddressingModel
    {
        get { return addressingModel; }
        set { addressingModel = value; }
    }
    #endregion Properties


    #region Methods ///////////////////////////////////////////////////////////
    public override CacheKey[] Endpoints
    {
        get { return account.Regions; }
    }

    public override string ResolveHost(string region)
    {
        // string.Replace swaps every occurrence of the placeholder for the region. When account.HasRegionalEndpoint
        // is false, the region is ignored.
        return account.HasRegionalEndpoint
            ? account.RegionalEndpoint.Replace(ResourceLoader.DecodeString2(25246), region)
            : CompatibleHost;
    }

    /// <summary>
    /// Every region maps to the same CompatibleHost, whereas ResolveHost can use the regional
    /// template.
    /// </summary>
    public override string ResolveObjectUrl(string region)
    {
        return CompatibleHost;
    }

    /// <summary>
    /// Each field becomes one child element of RootElement. SecurityElement.Escape turns characters
    /// such as &lt; and &amp; in the signing name and in the nested XML from account.ToXml into
    /// entities, so that XML is stored as text rather than as child elements. Deserialize gets it
    /// back through InnerText, which undoes the escaping. Enums are written as integers, e.g.
    /// (int)Sig.V4.
    /// </summary>
    private string Serialize()
    {
        var format = ResourceLoader.DecodeString2(24919);

        var builder = new StringBuilder();

        builder.AppendFormat(ResourceLoader.DecodeString2(24900), RootElement);
        builder.AppendFormat(format, SigningNameElement, SecurityElement.Escape(SigningName));
        builder.AppendFormat(format, SignatureVersionElement, (int) SignatureVersion);
        builder.AppendFormat(format, AddressingModelElement, (int) AddressingModel);
        builder.AppendFormat(format, SettingsElement, SecurityElement.Escape(account.ToXml()));

        // The options element is written only when options has a nonzero Revision or at least one
        // entry; otherwise Deserialize keeps whatever options it already has.
        if (options.Revision != 0 || options.Count > 0)
        {
            builder.AppendFormat(format, ResourceLoader.DecodeString2(39780), SecurityElement.Escape(options.ToXml()));
        }

        builder.AppendFormat(ResourceLoader.DecodeString2(39761), RootElement);

        // The UTF-8 bytes of the XML are Base64-encoded; Deserialize reverses both steps in the
        // opposite order.
        return Convert.ToBase64String(new UTF8Encoding().GetBytes(builder.ToString()));
    }

    private void Deserialize(string value)
    {
        // A null or empty value leaves every field unchanged.
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        // Convert.FromBase64String throws FormatException for input that is not valid Base64,
        // before any field has been changed.
        XmlElement element = XmlLoader.Parse(new UTF8Encoding().GetString(Convert.FromBase64String(value))).DocumentElement;

        if (element[SigningNameElement] != null)
        {
            SigningName = element[SigningNameElement].InnerText;
        }

        if (element[SignatureVersionElement] != null)
        {
            // int.Parse throws FormatException on non-numeric text, after fields set by earlier
            // steps have already changed; the cast accepts any integer, even one with no named Sig
            // member.
            SignatureVersion = (Sig)int.Parse(element[SignatureVersionElement].InnerText);
        }

        if (element[AddressingModelElement] != null)
        {
            AddressingModel = (S3AddressingModel)int.Parse(element[AddressingModelElement].InnerText);
        }

        if (element[SettingsElement] != null)
        {
            // account is replaced by a new instance, not updated in place, so references to the
            // old AccountSettings keep the old data.
            account = AccountSettings.FromXml(element[SettingsElement].InnerText);
        }

        if (element[ResourceLoader.DecodeString2(39759)] != null)
        {
            options = LineSet.FromXml(element[ResourceLoader.DecodeString2(39759)].InnerText);
        }
    }

    /// <summary>
    /// Uses indexer assignment, so existing keys are overwritten instead of throwing. The signing
    /// name key is written only when SigningName is non-empty.
    /// </summary>
    protected override void FillDictionary(Dictionary<string, object> values, bool mask)
    {
        var hostName = ResourceLoader.DecodeString2(39699);
        var signingNameKey = ResourceLoader.DecodeString2(39684);
        var accessKeyName = ResourceLoader.DecodeString2(39689);
        var secretKeyName = ResourceLoader.DecodeString2(39907);
        values[hostName] = CompatibleHost;

        if (!string.IsNullOrEmpty(SigningName))
        {
            values[signingNameKey] = SigningName;
        }

        values[accessKeyName] = MaskSecret(AccessKey, mask);
        values[secretKeyName] = MaskSecret(SecretKey, mask);
    }

    protected override void AddExtraFields(Dictionary<string, object> values, bool mask)
    {
        // SignatureVersion and AddressingModel are shown through lookup tables, and
        // options.Revision is used as the index into ErrorMessages.Default.
        values[ResourceLoader.DecodeString2(37573)] = SignatureNames.Instance[SignatureVersion];
        values[ResourceLoader.DecodeString2(37140)] = AddressingModelNames.Instance[AddressingModel];
        values[ResourceLoader.DecodeString2(37202)] = account.FormatRegions();
        values[ResourceLoader.DecodeString2(37223)] = ErrorMessages.Default[options.Revision];
        values[ResourceLoader.DecodeString2(37125)] = options.Text;
        values[ResourceLoader.DecodeString2(37537)] = SupportsVersioning;
        values[ResourceLoader.DecodeString2(37186)] = UseTransferAcceleration;
        values[ResourceLoader.DecodeString2(37237)] = VerifySsl;
        values[ResourceLoader.DecodeString2(37159)] = UseChunkedEncoding;
        values[ResourceLoader.DecodeString2(37534)] = IsSecure;

        // The rules entry is added only when Rules has at least one element.
        if (Rules.Any())
        {
            values[ResourceLoader.DecodeString2(37372)] = Rules;
        }
    }
    #endregion Methods
}

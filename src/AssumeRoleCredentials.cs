/*
 * Obtains temporary keys by assuming a role, and stores the role settings as Base64 of UTF-8 XML.
 * Refresh sends a role request on behalf of the Validating account and copies the returned keys
 * and expiry into the fields that the inherited key getters read. Serialize and Deserialize are
 * reached through the inherited ProxyUrl; they write and read RoleArn, SessionName, ProfileName,
 * DurationSeconds and ExternalId. The dictionary fillers list these settings plus Note, passing
 * strings through MaskSecret with the export flag.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using cylelin.lib;

sealed class AssumeRoleCredentials : DeferredAccount
{
    public string RoleArn;
    public string SessionName;
    public string ExternalId;

    /// <summary>
    /// Element names, looked up once by the static constructor so that Serialize and Deserialize
    /// share one layout.
    /// </summary>
    private static readonly string RootElement;
    private static readonly string RoleArnElement;
    private static readonly string SessionNameElement;
    private static readonly string ProfileElement;
    private static readonly string DurationElement;
    private static readonly string ExternalIdElement;

    public override AccountType AccountKind
    {
        get
        {
            return AccountType.AssumeRole;
        }
    }

    /// <summary>
    /// Returns at once while IsActive is set, so a new request goes out only after IsActive is
    /// false. Without a Validating account nothing is fetched and only a warning is logged.
    /// </summary>
    public override void Refresh()
    {
        if (IsActive)
        {
            return;
        }

        if (Validating == null)
        {
            LogWriter.LogWarning(ResourceLoader.LookupString(40798));
            return;
        }

        // The retry limit is 1. When reached from a key getter, this call runs under that getter's
        // lock, so a slow request blocks other key reads.
        var request = new RoleRequest(RoleArn, SessionName, Note, DurationSeconds, ExternalId) { Account = Validating, Proxy = ClientOptions, MaxRetries = 1u };
        // Keys are copied only when the request ran and returned credentials. Otherwise the
        // previous keys and expiry stay in place, and a warning names the role and the request's
        // description.
        if (WorkerPool.TryExecute(request) && request.Credentials != null)
        {
            accessKey = request.Credentials.AccessKeyId;
            secretKey = request.Credentials.SecretAccessKey;
            sessionToken = request.Credentials.SessionToken;
            expiration = request.Credentials.Expiration;
        }
        else
        {
            LogWriter.LogWarning(string.Concat(ResourceLoader.LookupString(40954), RoleArn, ResourceLoader.LookupString(40875), request.Description));
        }
        IsActive = request.HasCredentials;
    }

    protected override string Serialize()
    {
        var builder = new StringBuilder();
        string field = ResourceLoader.LookupString(36650);
        builder.AppendFormat(ResourceLoader.LookupString(36774), RootElement);
        builder.AppendFormat(field, RoleArnElement, SecurityElement.Escape(RoleArn));
        builder.AppendFormat(field, SessionNameElement, SecurityElement.Escape(SessionName));
        builder.AppendFormat(field, ProfileElement, SecurityElement.Escape(ProfileName));
        // DurationSeconds is numeric, so it is written without escaping. The string fields are
        // escaped so that markup characters cannot break the XML.
        builder.AppendFormat(field, DurationElement, DurationSeconds);
        builder.AppendFormat(field, ExternalIdElement, SecurityElement.Escape(ExternalId));
        builder.AppendFormat(ResourceLoader.LookupString(36786), RootElement);
        return Convert.ToBase64String(new UTF8Encoding().GetBytes(builder.ToString()));
    }

    protected override void Deserialize(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        // Base64 and XML errors are not caught here. An absent element leaves its field unchanged,
        // and a non-numeric or negative duration makes uint.Parse throw.
        var root = XmlLoader.Parse(new UTF8Encoding().GetString(Convert.FromBase64String(value))).DocumentElement;
        if (root[RoleArnElement] != null)
        {
            RoleArn = root[RoleArnElement].InnerText;
        }
        if (root[SessionNameElement] != null)
        {
            SessionName = root[SessionNameElement].InnerText;
        }
        if (root[ProfileElement] != null)
        {
            ProfileName = root[ProfileElement].InnerText;
        }
        if (root[DurationElement] != null)
        {
            DurationSeconds = uint.Parse(root[DurationElement].InnerText);
        }
        if (root[ExternalIdElement] != null)
        {
            ExternalId = root[ExternalIdElement].InnerText;
        }
    }

    protected override void FillDictionary(Dictionary<string, object> dict, bool isExporting)
    {
        dict.Add(ResourceLoader.LookupString(36478), MaskSecret(RoleArn, isExporting));
        dict.Add(ResourceLoader.LookupString(36417), ProfileName);
    }

    protected override void AddExtraFields(Dictionary<string, object> dict, bool isExporting)
    {
        if (!string.IsNullOrEmpty(SessionName))
        {
            dict.Add(ResourceLoader.LookupString(36401), MaskSecret(SessionName, isExporting));
        }
        if (!string.IsNullOrEmpty(Note))
        {
            dict.Add(ResourceLoader.LookupString(36388), MaskSecret(Note, isExporting));
        }
        dict.Add(ResourceLoader.LookupString(36566), DurationSeconds);
        dict.Add(ResourceLoader.LookupString(36550), MaskSecret(ExternalId, isExporting));
        base.AddExtraFields(dict, isExporting);
    }

    static AssumeRoleCredentials()
    {
        RootElement = ResourceLoader.LookupString(36526);
        RoleArnElement = ResourceLoader.LookupString(36195);
        SessionNameElement = ResourceLoader.LookupString(34895);
        ProfileElement = ResourceLoader.LookupString(34893);
        DurationElement = ResourceLoader.LookupString(36125);
        ExternalIdElement = ResourceLoader.LookupString(34823);
    }
}

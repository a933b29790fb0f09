/*
 * Supplies AWS credentials from a profile in a local configuration or credentials file, choosing
 * the file and profile from explicit settings, environment variables and defaults. Load finds the
 * profile section, records the file's last write time and its source_profile, builds a delegate
 * account from a command setting, then either acquires a token or reads keys and region directly.
 * NeedsRefresh compares the recorded write time with the file's current one, and changing the path
 * or profile through their setters clears that stamp. Serialize and Deserialize persist only the
 * resolved path and profile name, as Base64-encoded XML.
 */
using cylelin.lib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

internal sealed class ConfigFileCredentialSource : CredentialRouter
{
    /// <summary>
    /// Write time of the credentials file as recorded by the last successful profile lookup;
    /// MinValue marks no valid load, and NeedsRefresh compares this against the file on disk.
    /// </summary>
    private DateTime lastWriteTime = DateTime.MinValue;

    /// <summary>
    /// Explicit path; when null or empty the CredentialsPath getter falls back to GetDefaultPath.
    /// </summary>
    private string credentialsPath;

    /// <summary>
    /// Highest-priority profile name; assigning this field directly, unlike using the ProfileName
    /// setter, does not clear lastWriteTime.
    /// </summary>
    public string ProfileOverride;

    /// <summary>
    /// Set by Load; when true, NeedsRefresh ignores the base class check and reloads only when the
    /// file's write time changes.
    /// </summary>
    private bool hasTokenSetting;

    /// <summary>
    /// Value of source_profile from the loaded profile; ResolveHost returns it, and LoadDelegate
    /// uses it to pick an external command and the assume-role flag.
    /// </summary>
    private string sourceProfile;

    private AccountBase delegateAccount;

    public override AccountType AccountKind
    {
        get
        {
            return AccountType.ConfigFile;
        }
    }

    public string CredentialsPath
    {
        get
        {
            bool flag = !string.IsNullOrEmpty(this.credentialsPath);
            string text;
            if (flag)
            {
                text = this.credentialsPath;
            }
            else
            {
                text = this.GetDefaultPath();
            }
            return text;
        }
        set
        {
            this.credentialsPath = value;
            // Invalidates the stamp so the next refresh check does not treat the newly chosen file
            // as already loaded.
            this.lastWriteTime = DateTime.MinValue;
        }
    }

    public string ProfileName
    {
        get
        {
            bool flag = !string.IsNullOrEmpty(this.ProfileOverride);
            string result;
            if (flag)
            {
                result = this.ProfileOverride;
            }
            else
            {
                // Example: with no override and AWS_PROFILE unset the result is "default"; with
                // AWS_PROFILE=dev it is "dev".
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("AWS_PROFILE")))
                {
                    result = Environment.GetEnvironmentVariable("AWS_PROFILE");
                }
                else
                {
                    result = "default";
                }
            }
            return result;
        }
        set
        {
            this.ProfileOverride = value;
            this.lastWriteTime = DateTime.MinValue;
        }
    }

    protected override bool NeedsRefresh
    {
        get
        {
            // A changed file forces a reload whatever the token state.
            bool flag = this.lastWriteTime != LongPathFile.GetLastWriteTime(this.CredentialsPath);
            bool result;
            if (flag)
            {
                result = true;
            }
            else
            {
                result = (!this.hasTokenSetting && base.NeedsRefresh);
            }
            return result;
        }
    }

    protected override AccountBase Delegate
    {
        get
        {
            return this.delegateAccount;
        }
    }

    public override string ResolveHost(string name)
    {
        // A null source_profile, whether unset or not yet loaded, defers to the base resolution.
        return this.sourceProfile ?? base.ResolveHost(name);
    }

    public override void Load()
    {
        // Cleared first so that if the profile lookup throws, the stamp stays invalid and the next
        // NeedsRefresh check retries.
        this.lastWriteTime = DateTime.MinValue;
        string text = this.CredentialsPath;
        var settings = new ISettings(text);
        bool flag = !this.TryFindProfile(settings, out string targetProfileName);
        if (flag)
        {
            throw new InvalidOperationException("The " + this.ProfileName + " AWS profile does not exist in " + text + ".");
        }
        // The stamp is recorded only after the profile has been found.
        this.lastWriteTime = LongPathFile.GetLastWriteTime(text);
        // Must run before LoadDelegate, which reads sourceProfile for the assume-role check.
        this.sourceProfile = settings.GetValue(targetProfileName, "source_profile");
        this.LoadDelegate(settings, targetProfileName);
        this.hasTokenSetting = AccountLoader.HasSetting(settings, targetProfileName);
        // Token-based profiles take their credentials from the acquired status and skip the plain
        // key lookup below.
        if (this.hasTokenSetting)
        {
            if (AccountLoader.TryAcquireToken(settings, targetProfileName, out ServerStatus serverStatus, this.ClientOptions))
            {
                this.accessKey = serverStatus.Message;
                this.secretKey = serverStatus.Link;
                this.Region = serverStatus.Owner;
                this.expiration = serverStatus.ExpiresAt;
                this.IsActive = false;
            }
            else
            {
                // When acquisition fails, every credential field is cleared and expiration is
                // reset to MinValue.
                this.accessKey = null;
                this.secretKey = null;
                this.Region = null;
                this.expiration = DateTime.MinValue;
                this.IsActive = true;
            }
            return;
        }
        // Missing keys only log warnings; Load still completes, leaving null or empty values.
        this.accessKey = settings.GetValue(targetProfileName, "aws_access_key_id");
        if (string.IsNullOrEmpty(this.accessKey))
        {
            LogWriter.LogWarning("Could not find AWS access key in " + text);
        }
        this.secretKey = settings.GetValue(targetProfileName, "aws_secret_access_key");
        if (string.IsNullOrEmpty(this.secretKey))
        {
            LogWriter.LogWarning("Could not find AWS secret key in " + text);
        }
        this.Region = settings.GetValue(targetProfileName, "region");
        if (string.IsNullOrEmpty(this.Region))
        {
            // This fallback key is read only when region is null or empty.
            this.Region = settings.GetValue(targetProfileName, "awsrregion");
        }
    }

    /// <summary>
    /// Picks the delegate command in this order: credential_process in the profile, then
    /// external_command in the section named "profile " plus source_profile, then external_command
    /// in the profile itself; an empty result is still passed to CreateAccount.
    /// </summary>
    private void LoadDelegate(ISettings settings, string profileName)
    {
        string text = settings.GetValue(profileName, "credential_process");
        if (string.IsNullOrEmpty(text))
        {
            string text2 = settings.GetValue(profileName, "source_profile");
            if (!string.IsNullOrEmpty(text2))
            {
                text = settings.GetValue("profile " + text2, "external_command");
            }
        }
        if (string.IsNullOrEmpty(text))
        {
            text = settings.GetValue(profileName, "external_command");
        }
        bool v = false;
        // TryParse leaves v false when the setting is missing or not a boolean; the flag is also
        // set when source_profile mentions AssumeRole.
        bool.TryParse(settings.GetValue(profileName, "is_v2_cli"), out v);
        this.delegateAccount = CredentialRouter.CreateAccount(text, v || ConfigFileCredentialSource.IsAssumeRole(this.sourceProfile));
    }

    private static bool IsAssumeRole(string value)
    {
        // Case-insensitive substring test: for example "MyAssumeRoleProfile" and "assumerole" both
        // match, while null or empty returns false.
        return !string.IsNullOrEmpty(value) && value.IndexOf("AssumeRole", StringComparison.InvariantCultureIgnoreCase) >= 0;
    }

    /// <summary>
    /// Resolution order: AWS_CONFIG_FILE, then aws-config-v2.xml in the config directory if that
    /// file exists, then AWS_CREDENTIAL_PROFILES_FILE, then the credentials file in the config
    /// directory; the paths taken from environment variables are not checked for existence.
    /// </summary>
    private string GetDefaultPath()
    {
        string text = Environment.GetEnvironmentVariable("AWS_CONFIG_FILE");
        bool flag = !string.IsNullOrEmpty(text);
        string result;
        if (flag)
        {
            result = text;
        }
        else
        {
            string text2 = Path.Combine(this.GetConfigDirectory(), "aws-config-v2.xml");
            if (LongPathFile.FileExists(text2))
            {
                result = text2;
            }
            else
            {
                string environmentVariable = Environment.GetEnvironmentVariable("AWS_CREDENTIAL_PROFILES_FILE");
                if (!string.IsNullOrEmpty(environmentVariable))
                {
                    result = environmentVariable;
                }
                else
                {
                    result = Path.Combine(this.GetConfigDirectory(), "credentials");
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Example: with AWS_CONFIG_DIR unset and a home folder H the result is H\.aws; the .aws folder
    /// is appended even when AWS_CONFIG_DIR is set.
    /// </summary>
    private string GetConfigDirectory()
    {
        string text = Environment.GetEnvironmentVariable("AWS_CONFIG_DIR");
        if (string.IsNullOrEmpty(text))
        {
            text = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        }
        return Path.Combine(text, ".aws");
    }

    /// <summary>
    /// Prefers the config-file style section "profile X" and falls back to a bare "X" section; for
    /// ProfileName "dev" it tries "profile dev" then "dev", and returns false if neither exists.
    /// </summary>
    private bool TryFindProfile(ISettings settings, out string profileName)
    {
        string[] names = settings.SectionNames;
        profileName = "profile " + this.ProfileName;
        if (!names.Contains(profileName))
        {
            profileName = this.ProfileName;
        }
        return names.Contains(profileName);
    }

    /// <summary>
    /// The getters run here, so a default path or profile name is stored as a concrete value; both
    /// values are XML-escaped before the UTF-8 bytes are Base64-encoded.
    /// </summary>
    protected override string Serialize()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat("<source type=\"{0}\">", "config file");
        stringBuilder.AppendFormat("<path>{0}</path>", SecurityElement.Escape(this.CredentialsPath));
        stringBuilder.AppendFormat("<profile>{0}</profile>", SecurityElement.Escape(this.ProfileName));
        stringBuilder.Append("</source>");
        return System.Convert.ToBase64String(new UTF8Encoding().GetBytes(stringBuilder.ToString()));
    }

    protected override void Deserialize(string data)
    {
        // Null or empty data leaves the current path and profile unchanged.
        if (!string.IsNullOrEmpty(data))
        {
            XmlElement documentElement = XmlLoader.Parse(new UTF8Encoding().GetString(Convert.FromBase64String(data))).DocumentElement;
            XmlElement xmlElement = documentElement["path"];
            // A missing element assigns null, so the getter falls back to its default; both
            // setters also clear the write-time stamp.
            this.CredentialsPath = ((xmlElement != null) ? xmlElement.InnerText : null);
            XmlElement xmlElement2 = documentElement["profile"];
            this.ProfileName = ((xmlElement2 != null) ? xmlElement2.InnerText : null);
        }
    }

    protected override void FillDictionary(Dictionary<string, object> values, bool full)
    {
        // Dictionary.Add throws if the caller has already added either key.
        values.Add("path", this.CredentialsPath);
        values.Add("profile", this.ProfileName);
    }
}

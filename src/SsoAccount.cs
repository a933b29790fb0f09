using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using cylelin.lib;

/// <summary>
/// Single sign-on account: the start URL, its region, the account id and the role name pick the
/// role whose temporary keys it signs with. Subclasses route endpoints to another partition.
/// </summary>
internal class SsoAccount : CredentialRouter
{
	/// <summary>
	/// Tells the user what to open and confirm while a sign-in waits.
	/// </summary>
	public static event EventHandler<StatusEventArgs> SignInPending;

	public string SSOStartURL;

	public string SSORegion;

	public string SSOAccountId;

	public string SSORoleName;

	public override AccountType AccountKind
	{
		get
		{
			return AccountType.SSO;
		}
	}

	protected override string Serialize()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("<sso>");
		builder.AppendFormat("<u>{0}</u>", SecurityElement.Escape(this.SSOStartURL));
		builder.AppendFormat("<r>{0}</r>", SecurityElement.Escape(this.SSORegion));
		builder.AppendFormat("<a>{0}</a>", SecurityElement.Escape(this.SSOAccountId));
		builder.AppendFormat("<n>{0}</n>", SecurityElement.Escape(this.SSORoleName));
		builder.Append("</sso>");
		return Convert.ToBase64String(new UTF8Encoding().GetBytes(builder.ToString()));
	}

	protected override void Deserialize(string value)
	{
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		System.Xml.XmlElement root = XmlLoader.Parse(new UTF8Encoding().GetString(Convert.FromBase64String(value))).DocumentElement;
		if (root["u"] != null)
		{
			this.SSOStartURL = root["u"].InnerText;
		}
		if (root["r"] != null)
		{
			this.SSORegion = root["r"].InnerText;
		}
		if (root["a"] != null)
		{
			this.SSOAccountId = root["a"].InnerText;
		}
		if (root["n"] != null)
		{
			this.SSORoleName = root["n"].InnerText;
		}
	}

	protected override void FillDictionary(Dictionary<string, object> values, bool hideSecrets)
	{
		values.Add(AccountConfigBase.PropertyNames.Instance[AccountConfigBase.Property.SSOStartURL], this.SSOStartURL);
		values.Add(AccountConfigBase.PropertyNames.Instance[AccountConfigBase.Property.SSORegion], this.SSORegion);
		values.Add(AccountConfigBase.PropertyNames.Instance[AccountConfigBase.Property.SSOAccountId], this.SSOAccountId);
		values.Add(AccountConfigBase.PropertyNames.Instance[AccountConfigBase.Property.SSORoleName], this.SSORoleName);
	}
}

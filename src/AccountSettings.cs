using System.Linq;
using System.Security;

/// <summary>
/// The regions of an S3-compatible account and its optional regional host template, in which the
/// region placeholder is replaced by the region id.
/// </summary>
internal sealed class AccountSettings
{
	public CacheKey[] Regions = new CacheKey[]
	{
		new CacheKey { BucketName = "us-east-1", ObjectKey = "us-east-1" }
	};

	public string RegionalEndpoint;

	/// <summary>
	/// True when a regional host template is set, so each region gets its own host.
	/// </summary>
	public bool HasRegionalEndpoint
	{
		get
		{
			return !string.IsNullOrEmpty(this.RegionalEndpoint);
		}
	}

	/// <summary>
	/// The stored form, read back by FromXml.
	/// </summary>
	public string ToXml()
	{
		return "<s><e>" + SecurityElement.Escape(this.RegionalEndpoint) + "</e>" + string.Concat(this.Regions.Select((CacheKey r) => "<r n=\"" + SecurityElement.Escape(r.ObjectKey) + "\">" + SecurityElement.Escape(r.BucketName) + "</r>")) + "</s>";
	}

	/// <summary>
	/// The regions as name=id pairs, the form the custom regions property takes.
	/// </summary>
	public string FormatRegions()
	{
		return string.Join(",", this.Regions.Select((CacheKey r) => r.ObjectKey + "=" + r.BucketName));
	}

	public static AccountSettings FromXml(string text)
	{
		System.Xml.XmlElement root = XmlLoader.Parse(text).DocumentElement;
		AccountSettings settings = new AccountSettings();
		settings.RegionalEndpoint = (root["e"] == null || root["e"].InnerText.Length == 0) ? null : root["e"].InnerText;
		CacheKey[] regions = root.GetElementsByTagName("r").Cast<System.Xml.XmlElement>().Select((System.Xml.XmlElement x) => new CacheKey { ObjectKey = x.GetAttribute("n"), BucketName = x.InnerText }).ToArray();
		if (regions.Length > 0)
		{
			settings.Regions = regions;
		}
		return settings;
	}
}

using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using Ionic.Zlib;

internal sealed class RecordPayload
{
	public CompressionLevel status;
	public int code;
	public string message;
	/// <summary>
	/// Only positive status values count, so zero and negative values read as no status.
	/// </summary>
	public bool HasStatus
	{
		get
		{
			return (int)this.status > 0;
		}
	}
	public bool HasMessage
	{
		get
		{
			return !string.IsNullOrEmpty(this.message);
		}
	}
	public bool HasAnything
	{
		get
		{
			return this.HasStatus || this.HasMessage;
		}
	}
	/// <summary>
	/// Returns the first cached record of kind 2 that matches, or an empty payload, never null. The
	/// cast assumes every kind-2 item is a WrappedRecord.
	/// </summary>
	public static RecordPayload Find(string a, string b)
	{
		CacheItem item = CacheFile.Query(2, a, b).FirstOrDefault<CacheItem>();
		if (null != item)
		{
			return (item as WrappedRecord).payload;
		}
		return new RecordPayload();
	}
	public string ToXml()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat(ResourceLoader.LookupString(43921), ResourceLoader.LookupString(43601));
		stringBuilder.AppendFormat(ResourceLoader.LookupString(43615), ResourceLoader.LookupString(43578), (int)this.status);
		stringBuilder.AppendFormat(ResourceLoader.LookupString(43615), ResourceLoader.LookupString(43445), this.code);
		// The message is escaped so that characters like < and & do not break the XML.
		stringBuilder.AppendFormat(ResourceLoader.LookupString(43615), ResourceLoader.LookupString(43443), SecurityElement.Escape(this.message));
		stringBuilder.AppendFormat(ResourceLoader.LookupString(42595), ResourceLoader.LookupString(43601));
		return stringBuilder.ToString();
	}
	/// <summary>
	/// Each element must be present. A missing one throws NullReferenceException, and a number that
	/// is not valid throws FormatException.
	/// </summary>
	public static RecordPayload FromXml(string a)
	{
		XmlElement documentElement = XmlLoader.Parse(a).DocumentElement;
		return new RecordPayload
		{
			status = (CompressionLevel)int.Parse(documentElement[ResourceLoader.LookupString(42579)].InnerText),
			code = int.Parse(documentElement[ResourceLoader.LookupString(42544)].InnerText),
			message = documentElement[ResourceLoader.LookupString(42558)].InnerText
		};
	}
	public string Description
	{
		get
		{
			// The status message is looked up by code, not by status.
			return string.Concat(string.Format(ResourceLoader.LookupString(42556), this.HasStatus, StatusMessages.Instance[this.code]), string.Format(ResourceLoader.LookupString(42516), (int)this.status, this.HasMessage));
		}
	}
}

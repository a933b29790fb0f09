using System;
using System.Text;

internal sealed class WrappedRecord : CacheItem
{
	public override int ValueType
	{
		get
		{
			return 2;
		}
	}
	/// <summary>
	/// The payload XML is stored as UTF-8 bytes in Base64, so its markup cannot clash with the
	/// cache file's own XML.
	/// </summary>
	protected override string Serialize()
	{
		return Convert.ToBase64String(new UTF8Encoding().GetBytes(this.payload.ToXml()));
	}
	protected override void Deserialize(string a)
	{
		this.payload = RecordPayload.FromXml(new UTF8Encoding().GetString(Convert.FromBase64String(a)));
	}
	public override string Label
	{
		get
		{
			return this.payload.Description;
		}
	}
	public RecordPayload payload = new RecordPayload();
}

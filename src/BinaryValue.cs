using System;
using System.Linq;
using System.Text;
using System.Xml;

internal sealed class BinaryValue : SettingValue
{
	public int EncodingMode;

	public string Text = string.Empty;

	public byte[] Data = new byte[0];

	public override int Kind
	{
		get
		{
			return 2;
		}
	}

	private byte[] Bytes
	{
		get
		{
			if (1 != EncodingMode)
				return Encoding.ASCII.GetBytes(Text);

			return Data;
		}
	}

	public string Base64
	{
		get
		{
			return Convert.ToBase64String(Bytes);
		}
	}

	public string Checksum
	{
		get
		{
			return HashValue.Compute(99, Bytes).Base64String;
		}
	}

	protected override string GetPayload()
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendFormat(ResourceLoader.LookupString(70842), ResourceLoader.LookupString(70844));
		builder.AppendFormat(ResourceLoader.LookupString(70854), ResourceLoader.LookupString(70857), EncodingMode);
		builder.AppendFormat(ResourceLoader.LookupString(70854), ResourceLoader.LookupString(70839), Base64);
		builder.AppendFormat(ResourceLoader.LookupString(70837), ResourceLoader.LookupString(70844));
		return Convert.ToBase64String(new UTF8Encoding().GetBytes(builder.ToString()));
	}

	public override void SetPayload(string payload)
	{
		if (string.IsNullOrEmpty(payload))
			return;

		XmlElement root = XmlLoader.Parse(new UTF8Encoding().GetString(Convert.FromBase64String(payload))).DocumentElement;

		if (root[ResourceLoader.LookupString(70802)] != null)
			EncodingMode = int.Parse(root[ResourceLoader.LookupString(70802)].InnerText);

		if (root[ResourceLoader.LookupString(70499)] != null)
		{
			string encoded = root[ResourceLoader.LookupString(70499)].InnerText;

			if (1 == EncodingMode)
				Data = Convert.FromBase64String(encoded);
			else
				Text = Encoding.ASCII.GetString(Convert.FromBase64String(encoded));
		}

		//Fall back to the plain text element when nothing was decoded
		if (EnumerableExtensions.IsNullOrEmpty(Bytes))
		{
			if (root[ResourceLoader.LookupString(70504)] != null)
				Text = root[ResourceLoader.LookupString(70504)].InnerText;
		}
	}

	public override string Describe()
	{
		return ResourceLoader.LookupString(70484);
	}

	protected override bool IsEqual(CacheItem other)
	{
		return base.IsEqual(other)
			&& EncodingMode == (other as BinaryValue).EncodingMode
			&& Bytes.SequenceEqual((other as BinaryValue).Bytes);
	}

	public override int GetHashCode()
	{
		return (base.GetHashCode() * 16777619 ^ EncodingMode.GetHashCode()) * 16777619 ^ Base64.GetHashCode();
	}
}

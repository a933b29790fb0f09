using System;
using System.Security;
using System.Text;
using System.Xml;

internal abstract class SettingValue : CacheItem
{
	public abstract int Kind { get; }

	protected abstract string GetPayload();

	public abstract void SetPayload(string payload);

	public abstract string Describe();

	public override int ValueType
	{
		get
		{
			return 3;
		}
	}

	public static SettingValue Create(string data)
	{
		return CreateKind(ReadKind(data));
	}

	public static SettingValue CreateKind(int kind)
	{
		switch (kind)
		{
			case 0:
				return new NullValue();
			case 1:
				return new LiteralValue();
			case 2:
				return new BinaryValue();
			default:
				throw new NotImplementedException(string.Concat(ResourceLoader.LookupString(72494), string.Format(ResourceLoader.LookupString(72450), kind, KindNames3.LowercaseValues[kind])));
		}
	}

	protected override string Serialize()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(ResourceLoader.LookupString(72276));
		builder.AppendFormat(ResourceLoader.LookupString(68804), ResourceLoader.LookupString(66688), Kind);
		builder.AppendFormat(ResourceLoader.LookupString(68804), ResourceLoader.LookupString(66677), SecurityElement.Escape(PayloadText));
		builder.Append(ResourceLoader.LookupString(66624));
		return Convert.ToBase64String(new UTF8Encoding().GetBytes(builder.ToString()));
	}

	protected override void Deserialize(string data)
	{
		PayloadText = ParsePayload(data)[ResourceLoader.LookupString(66405)].InnerText;
	}

	private static XmlElement ParsePayload(string data)
	{
		return XmlLoader.Parse(new UTF8Encoding().GetString(Convert.FromBase64String(data))).DocumentElement;
	}

	private static int ReadKind(string data)
	{
		return int.Parse(ParsePayload(data)[ResourceLoader.LookupString(66056)].InnerText);
	}

	private string PayloadText
	{
		get
		{
			return GetPayload();
		}
		set
		{
			SetPayload(value);
		}
	}

	public override string Label
	{
		get
		{
			return ResourceLoader.LookupString(66188) + KindNames3.LowercaseValues.NameOf(Kind) + ResourceLoader.LookupString(65912);
		}
	}

	protected override bool IsEqual(CacheItem other)
	{
		return base.IsEqual(other) && Kind == (other as SettingValue).Kind;
	}

	public override int GetHashCode()
	{
		return base.GetHashCode() * 16777619 ^ Kind.GetHashCode();
	}
}

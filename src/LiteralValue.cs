using System;
using System.Security;
using System.Text;
using System.Xml;

internal sealed class LiteralValue : SettingValue
{
	public int Number;

	public string Text = string.Empty;

	public bool Flag = true;

	public override int Kind
	{
		get
		{
			return 1;
		}
	}

	protected override string GetPayload()
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendFormat(ResourceLoader.LookupString(71163), ResourceLoader.LookupString(71118));
		builder.AppendFormat(ResourceLoader.LookupString(72026), ResourceLoader.LookupString(71986), Number);
		builder.AppendFormat(ResourceLoader.LookupString(72026), ResourceLoader.LookupString(70915), SecurityElement.Escape(Text));
		builder.AppendFormat(ResourceLoader.LookupString(72026), ResourceLoader.LookupString(71095), Flag);
		builder.AppendFormat(ResourceLoader.LookupString(71116), ResourceLoader.LookupString(71118));
		return Convert.ToBase64String(new UTF8Encoding().GetBytes(builder.ToString()));
	}

	public override void SetPayload(string payload)
	{
		if (string.IsNullOrEmpty(payload))
			return;

		XmlElement root = XmlLoader.Parse(new UTF8Encoding().GetString(Convert.FromBase64String(payload))).DocumentElement;

		if (root[ResourceLoader.LookupString(71073)] != null)
			Number = int.Parse(root[ResourceLoader.LookupString(71073)].InnerText);

		if (root[ResourceLoader.LookupString(71046)] != null)
			Text = root[ResourceLoader.LookupString(71046)].InnerText;

		if (root[ResourceLoader.LookupString(70759)] != null)
			Flag = bool.Parse(root[ResourceLoader.LookupString(70759)].InnerText);
	}

	public override string Describe()
	{
		return (Number == 0 ? ResourceLoader.LookupString(70709) : Text) + ResourceLoader.LookupString(70675) + (Flag ? ResourceLoader.LookupString(70666) : ResourceLoader.LookupString(70661));
	}

	public override string Label
	{
		get
		{
			return base.Label + ResourceLoader.LookupString(70898) + KindNames3.LowercaseValues.NameOf(Number) + ResourceLoader.LookupString(70882) + string.Format(ResourceLoader.LookupString(70881), Flag);
		}
	}

	protected override bool IsEqual(CacheItem other)
	{
		return base.IsEqual(other)
			&& Number == (other as LiteralValue).Number
			&& Text == (other as LiteralValue).Text
			&& Flag == (other as LiteralValue).Flag;
	}

	public override int GetHashCode()
	{
		int hash = (base.GetHashCode() * 16777619 ^ Number.GetHashCode()) * 16777619;
		return (hash ^ (Text == null ? 0 : Text.GetHashCode())) * 16777619 ^ Flag.GetHashCode();
	}
}

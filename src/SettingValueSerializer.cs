using System.Text;
using System.Xml;

internal sealed class SettingValueSerializer
{
	public static string Write(SettingValue value)
	{
		bool isLiteral = 1 == value.Kind;

		StringBuilder builder = new StringBuilder();
		builder.Append(ResourceLoader.LookupString(66637));
		builder.Append(ResourceLoader.LookupString(66754));
		builder.Append(string.Concat(ResourceLoader.LookupString(65565), isLiteral.ToString().ToLower(), ResourceLoader.LookupString(65544)));
		builder.Append(ResourceLoader.LookupString(66809));
		builder.Append(string.Concat(ResourceLoader.LookupString(65764), isLiteral ? ResourceLoader.LookupString(65680) : ResourceLoader.LookupString(65705), ResourceLoader.LookupString(65688)));

		if (isLiteral)
			builder.Append(string.Concat(ResourceLoader.LookupString(65672), (value as LiteralValue).Text, ResourceLoader.LookupString(78788)));

		builder.Append(ResourceLoader.LookupString(78770));
		builder.Append(ResourceLoader.LookupString(78748));
		builder.Append(ResourceLoader.LookupString(78724));
		return builder.ToString();
	}

	public static SettingValue Read(string data)
	{
		XmlElement element = XmlLoader.Parse(data).DocumentElement[ResourceLoader.LookupString(78574)];
		if (element != null)
		{
			bool flag = false;
			if (element[ResourceLoader.LookupString(78539)] != null)
				flag = bool.Parse(element[ResourceLoader.LookupString(78539)].InnerText);

			XmlElement content = element[ResourceLoader.LookupString(78520)];
			if (content != null)
			{
				XmlElement type = content[ResourceLoader.LookupString(76161)];
				if (type != null)
				{
					if (ResourceLoader.LookupString(75898) == type.InnerText)
						return new NullValue();

					if (ResourceLoader.LookupString(75877) == type.InnerText)
					{
						XmlElement literal = content[ResourceLoader.LookupString(75885)];
						if (literal != null)
						{
							return new LiteralValue
							{
								Flag = flag,
								Number = literal.InnerText.Contains(ResourceLoader.LookupString(75868)) ? 0 : 1,
								Text = literal.InnerText
							};
						}
					}
				}
			}
		}

		return new UnsetValue();
	}
}

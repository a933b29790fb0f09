/*
 * Holds one integer choice and converts it to and from markup, with ChoiceMap translating between
 * the stored code and its text form.
 */
using System.Text;
using System.Xml;

// ReSharper disable once CheckNamespace
internal sealed class ChoiceSetting
{
	public static ChoiceSetting FromXml(string a)
	{
		XmlElement root = XmlLoader.Parse(a).DocumentElement;
		// When the root lacks the looked-up child, the null-conditional operator passes null to
		// the ChoiceMap indexer.
		return new ChoiceSetting
		{
			choice = ChoiceMap.Instance[root[ResourceLoader.LookupString(50452)]?.InnerText]
		};
	}

	public string ToMarkup()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(ResourceLoader.LookupString(50447));
		stringBuilder.Append(ResourceLoader.LookupString(50620) + ChoiceMap.Instance[this.choice] + ResourceLoader.LookupString(50191));
		stringBuilder.Append(ResourceLoader.LookupString(50421));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Defaults to 2, which ToMarkup writes unless FromXml or a caller sets another value.
	/// </summary>
	public int choice = 2;
}

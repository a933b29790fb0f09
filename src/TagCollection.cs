/*
 * Holds a name, a version and a list of entries, writes them to markup and parses them back.
 * ToMarkup writes the version once and repeats the shared name inside each entry's block. FromXml
 * gathers entries from every matching child. Equality and hashing ignore entry order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

// ReSharper disable once CheckNamespace
internal sealed class TagCollection
{
	public string Name;

	public string Version;

	/// <summary>
	/// Starts as an empty array, so a new instance has HasEntries false and a count of 0.
	/// </summary>
	public string[] Entries = new string[0];

	public bool HasEntries
	{
		get
		{
			return Entries.Any<string>();
		}
	}

	public string ToMarkup()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(ResourceLoader.LookupString(53659));
		stringBuilder.Append(ResourceLoader.LookupString(53667) + this.Version + ResourceLoader.LookupString(53651));
		foreach (string entry in this.Entries)
		{
			stringBuilder.Append(ResourceLoader.LookupString(53276));
			stringBuilder.Append(ResourceLoader.LookupString(53436));
			// SecurityElement.Escape replaces characters such as < and &, so entry and name text
			// cannot break the markup structure.
			stringBuilder.Append(ResourceLoader.LookupString(52833) + SecurityElement.Escape(entry) + ResourceLoader.LookupString(52822));
			stringBuilder.Append(ResourceLoader.LookupString(53322) + SecurityElement.Escape(this.Name) + ResourceLoader.LookupString(53284));
			stringBuilder.Append(ResourceLoader.LookupString(52828));
		}
		stringBuilder.Append(ResourceLoader.LookupString(52804));
		return stringBuilder.ToString();
	}

	public static TagCollection FromXml(string a)
	{
		XmlElement root = XmlLoader.Parse(a).DocumentElement;
		TagCollection result = new TagCollection();
		if (root[ResourceLoader.LookupString(52760)] != null)
		{
			result.Version = root[ResourceLoader.LookupString(52760)].InnerText;
		}
		List<string> list = new List<string>();
		foreach (XmlNode xmlNode in root.ChildNodes)
		{
			if (ResourceLoader.LookupString(52925) == xmlNode.Name)
			{
				if (xmlNode[ResourceLoader.LookupString(50613)] != null)
				{
					list.Add(xmlNode[ResourceLoader.LookupString(50613)].InnerText);
				}
				// Each matching child that has the nested element overwrites the name, so the last
				// one wins; a child without it leaves the name unchanged.
				if (xmlNode[ResourceLoader.LookupString(64939)] != null && xmlNode[ResourceLoader.LookupString(64939)][ResourceLoader.LookupString(64927)] != null)
				{
					result.Name = xmlNode[ResourceLoader.LookupString(64939)][ResourceLoader.LookupString(64927)].InnerText;
				}
			}
		}
		result.Entries = list.ToArray();
		return result;
	}

	public override string ToString()
	{
		return string.Format(ResourceLoader.LookupString(64524), this.Name, this.Version, this.Entries.Length);
	}

	public override bool Equals(object a)
	{
		return a != null && (this == a || (a.GetType() == base.GetType() && this.IsEqualTo((TagCollection)a)));
	}

	private bool IsEqualTo(TagCollection a)
	{
		// Both lists are sorted before comparison, so [b, a] equals [a, b], while duplicates still
		// count, so [a, a] differs from [a].
		return string.Equals(this.Name, a.Name) && string.Equals(this.Version, a.Version) && this.Entries.OrderBy((string a1) => a1).SequenceEqual(a.Entries.OrderBy((string a1) => a1));
	}

	public override int GetHashCode()
	{
		// Name and version hashes are mixed with multiplier 16777619, and null fields contribute
		// 0. The entries add the sum of their hashes, which is independent of order, and a null or
		// empty list adds 0.
		return (((unchecked(-2128831035 * 16777619) ^ ((this.Name == null) ? 0 : this.Name.GetHashCode())) * 16777619 ^ ((this.Version == null) ? 0 : this.Version.GetHashCode())) * 16777619 ^ (EnumerableExtensions.IsNullOrEmpty(this.Entries) ? 0 : this.Entries.OrderBy((string a) => a).Aggregate(0, (sum, a) => unchecked(sum + a.GetHashCode()))));
	}
}

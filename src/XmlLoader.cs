using System.Collections.Generic;
using System.Linq;
using System.Xml;

/// <summary>
/// An XML document read from text or from a file, with the children of its root element.
/// </summary>
internal sealed class XmlLoader : XmlDocument
{
	public IEnumerable<XmlNode> Nodes
	{
		get
		{
			return this.DocumentElement.ChildNodes.Cast<XmlNode>();
		}
	}

	public static XmlLoader Parse(string xml)
	{
		XmlLoader loader = new XmlLoader();
		loader.LoadXml(xml);
		return loader;
	}

	/// <summary>
	/// Text that starts with '&lt;' is parsed as XML; anything else is a file path.
	/// </summary>
	public static new XmlLoader Load(string source)
	{
		if (source.TrimStart().StartsWith("<"))
		{
			return XmlLoader.Parse(source);
		}
		XmlLoader loader = new XmlLoader();
		((XmlDocument)loader).Load(source);
		return loader;
	}

	/// <summary>
	/// An empty document whose root element has the given name.
	/// </summary>
	public static XmlLoader Create(string rootName)
	{
		XmlLoader loader = new XmlLoader();
		loader.AppendChild(loader.CreateElement(rootName));
		return loader;
	}
}

using System.Linq;

/// <summary>
/// A named list of tags with an active flag.
/// </summary>
internal sealed class TagList
{

    private string[] tags = new string[0];
    public string Name;
    public bool IsActive;
    public string[] Tags
    {
        get{return tags;}
        private set{this.tags = value;}
    }

    public static TagList Load(string xml)
    {
        System.Xml.XmlElement root = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(58263)];
		if(root != null)
		{
			return new TagList
			{
            	Tags = XmlExtensions.GetChildList<string>(root, ResourceLoader.LookupString(72392), node => node.InnerText).ToArray(),
            	IsActive = XmlExtensions.GetChildBool(root, ResourceLoader.LookupString(72321)),
            	Name = (root[ResourceLoader.LookupString(72053)] == null ? null : root[ResourceLoader.LookupString(72053)].InnerText)
			};
		}
		// A missing root child gives an empty Tags array and a null Name.
		return new TagList();
	}
}

/// <summary>
/// Wraps a single StampedEntry read from a reply.
/// </summary>
internal sealed class DetailsConfig
{
    public StampedEntry Details
    {
        get{return details;}

        private set{details = value;}
    }

    public static DetailsConfig Load(string xml)
    {
        System.Xml.XmlElement root = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(57541)];
		// Without the root child, Details stays a default entry rather than null.
		if(root != null)
		{
			return new DetailsConfig
			{
            	Details = StampedEntry.Parse(root[ResourceLoader.LookupString(57490)])
			};
		}
		return new DetailsConfig();
	}
    private StampedEntry details = new StampedEntry();
}

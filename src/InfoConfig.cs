/// <summary>
/// Wraps a single StampedEntry read from a reply.
/// </summary>
internal sealed class InfoConfig
{
    public StampedEntry Info
    {
        get{return info;}

        private set{info = value;}
    }

    public static InfoConfig Load(string xml)
    {
        System.Xml.XmlElement root = XmlLoader.Parse(xml).DocumentElement[ResourceLoader.LookupString(58231)];
		// Without the root child, Info stays a default entry rather than null.
		if(root != null)
		{
			return new InfoConfig
			{
            	Info = StampedEntry.Parse(root[ResourceLoader.LookupString(58220)])
			};
		}
		return new InfoConfig();
	}
    private StampedEntry info = new StampedEntry();
}

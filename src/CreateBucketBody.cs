/// <summary>
/// The body that creates a bucket in a given region.
/// </summary>
internal static class CreateBucketBody
{
    public static string Build(string region)
    {
        XmlLoader document = XmlLoader.Create(ResourceLoader.LookupString(97135));
        document.DocumentElement.AppendChild(document.CreateElement(ResourceLoader.LookupString(97136))).InnerText = region;
        return document.OuterXml;
    }
}

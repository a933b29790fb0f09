using System;
using System.Globalization;
using System.Xml;

/// <summary>
/// One version of a key in the versions listing: the fields of a listed object, its version id,
/// whether it is the latest version and whether it is a delete marker.
/// </summary>
internal sealed class ConfigSource
{
    public string Key;

    public Endpoint Options = new Endpoint();

    public AccessLevel Kind = AccessLevel.Default;

    public long Revision;

    public string Text = string.Empty;

    public DateTime Expires = DateTime.MinValue;

    /// <summary>
    /// The version id.
    /// </summary>
    public string Label = string.Empty;

    public bool IsPrimary;

    public bool IsFlagged;

    public string Date
    {
        get
        {
            return Expires.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }

    public ConfigSource(XmlNode node)
    {
        SessionToken token = SessionToken.FromXml(node);
        Key = token.Key;
        Options = token.Options;
        Kind = token.Kind;
        Revision = token.Revision;
        Text = token.Text;
        Expires = token.Expires;
        Label = node.GetChildValue(ResourceLoader.LookupString(48052), text => text, string.Empty);
        IsPrimary = node.GetChildBool(ResourceLoader.LookupString(12674));
        IsFlagged = node.Name == ResourceLoader.LookupString(66217);
    }
}

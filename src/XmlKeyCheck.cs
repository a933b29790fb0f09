using System.Xml;

/// <summary>
/// Keys that a batch delete cannot carry, since its request body is XML.
/// </summary>
internal static class XmlKeyCheck
{
    /// <summary>
    /// True when the key holds a character that XML cannot hold, so it must be deleted on its own.
    /// </summary>
    public static bool HasNonXmlChar(string key)
    {
        for (int index = 0; index < key.Length; index++)
        {
            if (index + 1 < key.Length && XmlConvert.IsXmlSurrogatePair(key[index + 1], key[index]))
            {
                index++;
                continue;
            }
            if (!XmlConvert.IsXmlChar(key[index]))
            {
                return true;
            }
        }
        return false;
    }
}

using System.Globalization;

/// <summary>
/// Stand-in for the program's hidden string table: the texts stay hidden, and each look-up
/// answers with a token made of "s" and the id, so names and messages can still be told apart.
/// </summary>
internal static class ResourceLoader
{
    public static string LookupString(int id)
    {
        return "s" + id.ToString(CultureInfo.InvariantCulture);
    }

    public static string DecodeString2(int id)
    {
        return LookupString(id);
    }
}

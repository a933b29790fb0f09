using System.Collections.Generic;

/// <summary>
/// What a head or get reply says of the object's access: public when its access header carries
/// the public-read value that the copies and uploads write.
/// </summary>
internal sealed class ResponseCacheInfo
{
    public bool IsPublic;

    public static ResponseCacheInfo FromDictionary(Dictionary<string, string> headers)
    {
        return new ResponseCacheInfo
        {
            IsPublic = DictionaryExtensions.ContainsKeyIgnoreCase(headers, ResourceLoader.LookupString(65001))
                && DictionaryExtensions.GetValueIgnoreCase(headers, ResourceLoader.LookupString(65001)) == ModeConverter.Current[AccessLevel.PublicRead]
        };
    }
}

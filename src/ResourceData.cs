using System;
using Newtonsoft.Json;

/// <summary>
/// The role credentials the instance metadata service answers with, read from its JSON by field
/// name.
/// </summary>
internal sealed class ResourceData
{
    public string AccessKeyId;

    public string SecretAccessKey;

    public string Region;

    public DateTime Expiration = DateTime.Now;

    [JsonProperty("Code")]
    public string Code;

    public static ResourceData Parse(string json)
    {
        return JsonConvert.DeserializeObject<ResourceData>(json);
    }
}

using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The release record exchanged with the vendor's update service: what this build is, and the
/// service's answer (whether the request was taken, its message and the newest version).
/// </summary>
internal sealed class ReleaseInfo
{
    /// <summary>
    /// How a record is written: a indented for reading, b on one line for sending.
    /// </summary>
    public enum JsonLayout
    {
        a,
        b
    }

    public string cjf;

    public string cjg;

    public Version Version;

    public bool Succeeded;

    public string Message;

    public string ToJson(JsonLayout format)
    {
        JObject record = new JObject
        {
            [ResourceLoader.LookupString(97114)] = cjf,
            [ResourceLoader.LookupString(97115)] = cjg,
            [ResourceLoader.LookupString(97116)] = Version == null ? null : Version.ToString(),
            [ResourceLoader.LookupString(97117)] = Succeeded,
            [ResourceLoader.LookupString(97118)] = Message
        };
        return record.ToString(format == JsonLayout.b ? Formatting.None : Formatting.Indented);
    }

    /// <summary>
    /// Reads one record from the stream; a missing field keeps its default, and a version that is
    /// not valid text throws.
    /// </summary>
    public static ReleaseInfo FromJson(Stream stream)
    {
        JObject record;
        using (StreamReader reader = new StreamReader(stream))
        {
            record = JObject.Parse(reader.ReadToEnd());
        }
        string version = (string)record[ResourceLoader.LookupString(97116)];
        return new ReleaseInfo
        {
            cjf = (string)record[ResourceLoader.LookupString(97114)],
            cjg = (string)record[ResourceLoader.LookupString(97115)],
            Version = string.IsNullOrEmpty(version) ? null : Version.Parse(version),
            Succeeded = (bool?)record[ResourceLoader.LookupString(97117)] ?? false,
            Message = (string)record[ResourceLoader.LookupString(97118)]
        };
    }
}

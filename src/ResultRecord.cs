using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Newtonsoft.Json;

/// <summary>
/// One transfer definition: machineName is its name, product its path in the store, primaryKey
/// the source and secondaryKey the destination; a remote side starts with a 3-character prefix,
/// a local side is a rooted path.
/// </summary>
internal sealed class ResultRecord
{
    public string machineName;
    public string product;
    public string category;
    public string primaryKey;
    public string secondaryKey;
    public EntryAttributes options = new EntryAttributes();
    public ConditionGroup[] items = new ConditionGroup[0];

    /// <summary>
    /// 0 local to remote, 1 remote to local, 2 remote to remote, -1 local to local.
    /// </summary>
    [JsonIgnore]
    public int PlatformIndex
    {
        get
        {
            bool sourceLocal = IsLocal(this.primaryKey);
            bool targetLocal = IsLocal(this.secondaryKey);
            if (sourceLocal)
            {
                return targetLocal ? -1 : 0;
            }
            return targetLocal ? 1 : 2;
        }
    }

    private static bool IsLocal(string path)
    {
        return !string.IsNullOrEmpty(path) && Path.IsPathRooted(path);
    }

    /// <summary>
    /// Brief gives the name and path alone on one line; otherwise the whole definition, indented
    /// by the given width.
    /// </summary>
    public string ToJson(int indentation, bool brief)
    {
        object value = brief ? new Dictionary<string, string> { { "name", this.machineName }, { "path", this.product } } : this;
        using (StringWriter text = new StringWriter())
        {
            using (JsonTextWriter writer = new JsonTextWriter(text) { Formatting = brief ? Formatting.None : Formatting.Indented, Indentation = indentation })
            {
                JsonSerializer.CreateDefault().Serialize(writer, value);
            }
            return text.ToString();
        }
    }

    public string ToQueryString()
    {
        var pairs = new Dictionary<string, string>
        {
            { "machineName", this.machineName },
            { "product", this.product },
            { "category", this.category },
            { "primaryKey", this.primaryKey },
            { "secondaryKey", this.secondaryKey },
            { "options", JsonConvert.SerializeObject(this.options) },
        };
        return string.Join("&", pairs.Select(pair => pair.Key + "=" + HttpUtility.UrlEncode(pair.Value ?? string.Empty)));
    }
}

using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The listing cache of one remote folder: the content hash of each uploaded key, with the size
/// and the write time of the file it was taken from; a hash is trusted while the object keeps
/// that size and is no older than that time.
/// </summary>
internal sealed class PageCache
{
    public Dictionary<string, Entry> Items = new Dictionary<string, Entry>(StringComparer.Ordinal);

    public static PageCache FromJson(string json)
    {
        PageCache cache = JsonConvert.DeserializeObject<PageCache>(json) ?? new PageCache();
        cache.Items = cache.Items ?? new Dictionary<string, Entry>(StringComparer.Ordinal);
        return cache;
    }

    public string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }

    public HashValue Find(string key, long size, DateTime modified)
    {
        Entry entry;
        if (this.Items.TryGetValue(key, out entry) && entry.Size == size && entry.Modified <= modified)
        {
            return entry.Hash;
        }
        return null;
    }

    public void Set(string key, long size, DateTime modified, HashValue hash)
    {
        this.Items[key] = new Entry { Size = size, Modified = modified, Hash = hash };
    }

    internal sealed class Entry
    {
        public long Size;
        public DateTime Modified;
        public HashValue Hash;
    }
}

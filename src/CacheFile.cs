using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;

/// <summary>
/// Process-wide cache of records kept in one file. The in-memory copy is loaded once and replaced
/// only by Save; callers always get a fresh array.
/// </summary>
internal static class CacheFile
{
    private static readonly object syncRoot = new object();

    private static CacheItem[] cachedItems = null;

    private static string FilePath
    {
        get
        {
            return LongPathFile.Combine(AppSettings.Instance.DirectoryPath, ResourceLoader.LookupString(48999));
        }
    }

    private static string TempFilePath
    {
        get
        {
            return FilePath + ResourceLoader.LookupString(49000);
        }
    }

    public static string Serialize(CacheItem[] a)
    {
        return ResourceLoader.LookupString(48981) + string.Join(null, a.Select(item => item.ToXml())) + ResourceLoader.LookupString(48977);
    }

    public static CacheItem[] Parse(string a)
    {
        return XmlLoader.Parse(a).Nodes.Select(node => CacheItem.FromXml(node)).ToArray();
    }

    public static CacheItem[] Query(int kind, string key, string value)
    {
        return Load().Where(item => item.Enabled && kind == item.ValueType && item.BucketPattern.IsMatch(key) && item.KeyPattern.IsMatch(value)).ToArray();
    }

    /// <summary>
    /// The first call reads the file, or starts empty if it is missing. Later calls never re-read
    /// the disk, so changes made to the file by another process are not seen.
    /// </summary>
    public static CacheItem[] Load()
    {
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncRoot, ref lockTaken);
            if (cachedItems == null)
            {
                cachedItems = File.Exists(FilePath) ? Parse(File.ReadAllText(FilePath)) : new CacheItem[0];
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }
        // The copy is made outside the lock, so callers can change the returned array without
        // touching the shared one.
        return cachedItems.ToArray();
    }

    /// <summary>
    /// The memory copy is updated before the write, so if the write throws, later Loads still
    /// return the new items.
    /// </summary>
    private static void Save(CacheItem[] a)
    {
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncRoot, ref lockTaken);
            cachedItems = a;
            // The data is written to a temp file first and then copied over the real path, so a
            // failed write leaves the old file whole.
            File.WriteAllText(TempFilePath, Serialize(a));
            LongPathFile.CopyFile(TempFilePath, FilePath, true);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }
    }

    /// <summary>
    /// Load and Save take the lock separately, so two concurrent removals can overwrite each
    /// other's result.
    /// </summary>
    public static void Remove(string path)
    {
        Save(Load().Where(item => !item.BucketPattern.IsMatch(path)).ToArray());
    }
}

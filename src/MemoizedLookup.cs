/*
 * Returns a type name for a path's extension, caching NativeFileApi results per extension in a
 * shared dictionary under a lock. Keys are case-sensitive, so differently cased extensions are
 * cached separately. Any exception is logged and yields invalidValue.
 */
using System;
using System.Collections.Generic;

public class MemoizedLookup {
    public static string GetCachedValue(string path) {
        try {
            lock (cache) {
                string extension = LongPathFile.GetExtension(path);
                if (cache.ContainsKey(extension)) {
                    return cache[extension];
                } else if (cache.Count > 250) {
                    return GetFallbackValue(path);
                } else {
                    string value = NativeFileApi.GetTypeName(extension);
                    cache.Add(extension, value);

                    return value;
                }
            }
        } catch (Exception ex) {
            LogWriter.LogError(string.Format(ResourceLoader.LookupString(39981), ex));
            return invalidValue;
        }
    }

    private static string GetFallbackValue(string path) {
        try {
            // An extension such as ".txt" becomes "TXT" followed by a resource suffix.
            return LongPathFile.GetExtension(path).Trim('.').ToUpper() + ResourceLoader.LookupString(40120);
        } catch (Exception ex) {
            LogWriter.LogError(ResourceLoader.LookupString(40097) + ex.ToString());
            return invalidValue;
        }
    }

    private static readonly string invalidValue = ResourceLoader.LookupString(40074);
    private static readonly Dictionary<string, string> cache = new Dictionary<string, string>();
}

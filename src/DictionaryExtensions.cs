using System;
using System.Collections.Generic;
using System.Linq;

internal static class DictionaryExtensions
{
    public static bool ContainsKeyIgnoreCase<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.Keys.Any(k => string.Equals(Convert.ToString(k), Convert.ToString(key), StringComparison.OrdinalIgnoreCase));
    }

    public static TValue GetValueIgnoreCase<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.FirstOrDefault(pair => string.Equals(Convert.ToString(pair.Key), Convert.ToString(key), StringComparison.OrdinalIgnoreCase)).Value;
    }

    /// <summary>
    /// One "key separator value" line a pair, indented, keys padded to one width when aligned.
    /// </summary>
    public static string ToFormattedString<T>(IDictionary<string, T> dictionary, int indent, bool align, string separator, Func<T, string> format, bool sorted)
    {
        var pairs = sorted ? dictionary.OrderBy(pair => pair.Key).ToList() : dictionary.ToList();
        int width = align && pairs.Count > 0 ? pairs.Max(pair => pair.Key.Length) : 0;
        return string.Join(Environment.NewLine, pairs.Select(pair => new string(' ', indent) + pair.Key.PadRight(width) + separator +
            (format != null ? format(pair.Value) : Convert.ToString(pair.Value))));
    }
}

/// <summary>
/// Adds general helpers for sequences, arrays and URIs. Batch is what ByteSizeFormatter uses to
/// split digits into groups of three.
/// </summary>
internal static class EnumerableExtensions
{
    public static void 
    ForEach<T>(this global::System.Collections.Generic.IEnumerable<T> source, global::System.Action<T> action)
    {
        var enumerator = 
        source.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                var item = 
                enumerator.Current;
                action(item);
            }
        }
        finally
        {
            // The enumerator is disposed even if the action throws partway through.
            if (enumerator != default(object))
            enumerator.Dispose();
        }
    }
    public static global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.IEnumerable<T>>
    Batch<T>(this global::System.Collections.Generic.IEnumerable<T> source, int batchSize)
    {
        // Count walks the whole source, and each batch below skips again from the start, so the
        // source is enumerated once per batch and must yield the same items each time. Example: 7
        // items with size 3 gives 7 / 3 = 2 remainder 1, so there are 3 batches of 3, 3 and 1
        // items. A batchSize of zero throws on the division.
        var count = 
        global::System.Linq.Enumerable.Count(source);
        var batchCount = 
        count / batchSize;
        var hasRemainder = 
        count % batchSize > 0;
        if (hasRemainder)
        {
            ++batchCount;
        }
        global::System.Collections.Generic.IEnumerable<T> batch;
        for (var index = 0; index < batchCount; ++index)
        {
            // Each batch is lazy and reads the source only when it is enumerated.
            batch = global::System.Linq.Enumerable.Take(global::System.Linq.Enumerable.Skip(source, index * batchSize), batchSize);
            yield return batch;
        }
    }
    public static bool 
    IsNullOrEmpty(this global::System.Array array)
    {
        if (array == null 
        || 
        array.Length == 0)
        {
            return true;
        }
        return false;
    }
    public static string 
    HostAndPort(this global::System.Uri uri)
    {
        // The port is added only when it differs from the scheme's default, so a host on 8080
        // gives "host:8080" but https on 443 gives just the host.
        if (uri.IsDefaultPort 
        == 
        false)
        {
            return uri.Host 
            + 
            ":" 
            + 
            uri.Port.ToString();
        }
        return uri.Host;
    }
}

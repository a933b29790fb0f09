using System;
using System.Collections.Generic;

/// <summary>
/// A bucket setting last read or written by a job, kept for the rest of the run per account and
/// bucket; jobs on the pool threads share it.
/// </summary>
internal abstract class BucketCache<T>
{
    private readonly Dictionary<AccountBase, Dictionary<string, T>> items = new Dictionary<AccountBase, Dictionary<string, T>>();

    private readonly Func<T> empty;

    protected BucketCache(Func<T> empty)
    {
        this.empty = empty;
    }

    public void Store(AccountBase account, string bucket, T value)
    {
        lock (items)
        {
            Dictionary<string, T> buckets;
            if (!items.TryGetValue(account, out buckets))
            {
                buckets = new Dictionary<string, T>(StringComparer.Ordinal);
                items.Add(account, buckets);
            }
            buckets[bucket] = value;
        }
    }

    public void Remove(AccountBase account, string bucket)
    {
        lock (items)
        {
            Dictionary<string, T> buckets;
            if (items.TryGetValue(account, out buckets))
            {
                buckets.Remove(bucket);
            }
        }
    }

    /// <summary>
    /// A bucket no job has read yet gives the empty value.
    /// </summary>
    public T Lookup(AccountBase account, string bucket)
    {
        lock (items)
        {
            Dictionary<string, T> buckets;
            T value;
            if (items.TryGetValue(account, out buckets) && buckets.TryGetValue(bucket, out value))
            {
                return value;
            }
            return empty();
        }
    }
}

/*
 * Drops null entries and rebuilds each remaining entry from its trimmed, SafeTrim-processed path.
 */
using System;
using System.Linq;

public static class ItemArrayExtensions {
    public static BucketEntry[] RemoveNullsAndNormalize(this BucketEntry[] a) {
        // A null array gives an empty result instead of throwing.
        var entries = a ?? new BucketEntry[0];
        return entries.Where((entry) => null != entry).Select((entry) => new BucketEntry(AppContext.Current.SafeTrim(entry.FullPath.Trim()))).ToArray();
    }
}

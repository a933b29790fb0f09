/*
 * Finds source files with identical content and registers the extra copies with a planner, then
 * lets the planner finish the sync. Execute runs these steps in order: SyncPair over both roots, a
 * recursive duplicate search, ProcessPending, an optional Sync, and a summary log, and it ends
 * early whenever a stop is seen. In each folder, files are filtered per condition group, bucketed
 * by size, and then bucketed by a hash key, so only files of equal size are hashed. A NameIndex
 * over the matching target folder pairs each source file with a target entry of the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class Deduplicator : JobBase2
{
    private readonly FsNode sourceRoot;
    private readonly FsNode targetRoot;
    private readonly SyncPlanner planner;
    /// <summary>
    /// Content keys per node, filled by GetContentKey and emptied when Execute ends, so a later run
    /// hashes again.
    /// </summary>
    private readonly Dictionary<FsNode, string> hashCache;
    /// <summary>
    /// Only the first hashing status passes true as SetStatus's second argument; every later one
    /// passes false.
    /// </summary>
    private bool statusShown;
    /// <summary>
    /// Volatile, so a flag set by Cancel or Stop on another thread is seen by the checks inside
    /// Execute.
    /// </summary>
    private volatile bool stopRequested;
    private long bytesRead;
    private bool hasFailed;

    public long BytesRead
    {
        get
        {
            return this.bytesRead;
        }
        private set
        {
            this.bytesRead = value;
        }
    }

    public bool HasFailed
    {
        get
        {
            return this.hasFailed;
        }
        private set
        {
            this.hasFailed = value;
        }
    }

    public Deduplicator(FsNode source, FsNode target, EntryAttributes attributes, SyncPlanner planner) : base(attributes, null, null)
    {
        this.hashCache = new Dictionary<FsNode, string>();
        this.sourceRoot = source;
        this.targetRoot = target;
        this.planner = planner;
        this.LogsStart = false;
        this.MaxRetries = 0u;
        this.hk = false;
        this.gi = false;
        this.SetStatus(ResourceLoader.DecodeString2(77823), false);
    }

    public override void Cancel()
    {
        this.stopRequested = true;
        base.Cancel();
    }

    public override void Stop()
    {
        this.stopRequested = true;
        base.Stop();
    }

    /// <summary>
    /// A stop requested before the job began is turned into a base cancellation. A job that is
    /// already cancelled returns without calling Begin.
    /// </summary>
    public override void Execute()
    {
        if (this.stopRequested)
        {
            base.Cancel();
            return;
        }
        if (base.IsCancelled)
        { return; }
        this.Begin();
        try
        {
            this.planner.SyncPair(this.sourceRoot, this.targetRoot, () => this.IsStopping);
            if (this.IsStopping)
            { return; }
            // The duplicate search runs only when the planner has at least one enabled group.
            ConditionGroup[] groups = this.planner.EnabledRoots;
            if (groups.Length != 0)
            {
                this.SetStatus(ResourceLoader.DecodeString2(77740), true);
                this.FindDuplicates(this.sourceRoot, this.targetRoot, groups);
            }
            if (this.IsStopping)
            { return; }
            this.planner.ProcessPending(() => this.IsStopping);
            if (this.IsStopping)
            { return; }
            // The final Sync is skipped whenever options.d is set.
            if (!this.options.d)
            {
                this.SetStatus(ResourceLoader.DecodeString2(74690), true);
                this.planner.Sync(this.sourceRoot, () => this.IsStopping);
            }
            if (this.IsStopping)
            { return; }
            this.LogSummary(ResourceLoader.DecodeString2(74328));
        }
        finally
        {
            // Runs on early returns and exceptions too, so cached keys never outlive a run.
            this.hashCache.Clear();
        }
    }

    /// <summary>
    /// Target is null when no matching target directory exists. The index is then empty and every
    /// counterpart lookup returns null.
    /// </summary>
    private void FindDuplicates(FsNode source, FsNode target, ConditionGroup[] groups)
    {
        if (this.IsStopping)
        { return; }
        if (source.IsMissing || source.IsArchive || (target != null && target.IsMissing))
        {
            return;
        }
        FsNode[] children = source.Children;
        var index = new NameIndex(target);
        foreach (ConditionGroup group in groups)
        {
            if (this.IsStopping)
            { return; }
            // Keeps plain files whose same-named target entry is absent or not missing, and for
            // which TryRemove accepts the group. Where is deferred, so TryRemove runs when GroupBy
            // enumerates the sequence.
            IEnumerable<FsNode> candidates = children.Where((child) =>
            {
                if (child.IsDirectory || child.IsMissing || child.IsArchive)
                {
                    return false;
                }
                FsNode counterpart = index.Find(child.Content);
                return (counterpart == null || !counterpart.IsMissing) && this.planner.TryRemove(group, child, this.sourceRoot);
            });
            // Only files of equal length can match. With sizes 10, 10 and 25, only the two 10-byte
            // files are hashed, and the 25-byte file is skipped.
            foreach (var sameSize in candidates.GroupBy((child) => child.Size))
            {
                if (this.IsStopping)
                { return; }
                FsNode[] sized = sameSize.ToArray();
                if (sized.Length < 2)
                {
                    continue;
                }
                Dictionary<string, List<FsNode>> byHash = new Dictionary<string, List<FsNode>>(StringComparer.Ordinal);
                foreach (FsNode node in sized)
                {
                    if (this.IsStopping)
                    { return; }
                    string key = this.GetContentKey(node);
                    if (this.IsStopping)
                    { return; }
                    // A null key means hashing failed or a stop arrived, so the node drops out of
                    // matching.
                    if (key == null)
                    {
                        continue;
                    }
                    List<FsNode> sameHash;
                    if (!byHash.TryGetValue(key, out sameHash))
                    {
                        byHash[key] = sameHash = new List<FsNode>();
                    }
                    sameHash.Add(node);
                }
                foreach (List<FsNode> duplicates in byHash.Values)
                {
                    if (this.IsStopping)
                    { return; }
                    if (duplicates.Count < 2)
                    {
                        continue;
                    }
                    // Descending order puts true first, so a file with a plain target counterpart
                    // is preferred. Ties are broken by case-insensitive name, then ordinal name.
                    // For example, a "b.txt" with a counterpart beats an "A.txt" without one; if
                    // neither has a counterpart, "A.txt" wins.
                    FsNode keeper = duplicates.OrderByDescending((node) => HasPlainCounterpart(index, node)).ThenBy((node) => node.Content, StringComparer.OrdinalIgnoreCase).ThenBy((node) => node.Content, StringComparer.Ordinal).First();
                    foreach (FsNode duplicate in duplicates)
                    {
                        if (this.IsStopping)
                        { return; }
                        if (duplicate == keeper)
                        {
                            continue;
                        }
                        this.planner.Register(duplicate, this.sourceRoot, group, keeper, this.sourceRoot);
                        FsNode counterpart = index.Find(duplicate.Content);
                        // The case-insensitive fallback can map two source names to one target
                        // entry. This check keeps the keeper's own counterpart from being
                        // registered as a duplicate.
                        if (counterpart != null && (counterpart != index.Find(keeper.Content) && (!counterpart.IsDirectory && !counterpart.IsMissing && !counterpart.IsArchive)))
                        {
                            this.planner.Register(counterpart, this.targetRoot, group, keeper, this.sourceRoot);
                        }
                    }
                }
            }
        }
        // Subdirectories are visited after every group has been handled here. A target entry is
        // passed down only if it is a directory.
        foreach (FsNode child in children.Where((node) => node.IsDirectory))
        {
            if (this.IsStopping)
            { return; }
            FsNode counterpart = index.Find(child.Content);
            this.FindDuplicates(child, counterpart == null || !counterpart.IsDirectory ? null : counterpart, groups);
        }
    }

    /// <summary>
    /// True only for a counterpart that exists and is not a directory, missing or an archive.
    /// </summary>
    private static bool HasPlainCounterpart(NameIndex index, FsNode node)
    {
        FsNode counterpart = index.Find(node.Content);
        if (counterpart != null && !counterpart.IsDirectory && !counterpart.IsMissing)
        {
            return !counterpart.IsArchive;
        }
        return false;
    }

    /// <summary>
    /// Keys combine the algorithm name and the hex digest, so equal hex strings from different
    /// algorithms never collide. A RootNode source hashes file contents; any other source relies on
    /// the hash stored in node.Format.
    /// </summary>
    private string GetContentKey(FsNode node)
    {
        string key;
        if (this.hashCache.TryGetValue(node, out key))
        {
            return key;
        }
        try
        {
            this.SetStatus(ResourceLoader.DecodeString2(74162) + node.FullPath, !this.statusShown);
            this.statusShown = true;
            HashValue hash;
            if (this.sourceRoot is RootNode)
            {
                hash = this.ComputeLocalHash(node);
            }
            else
            {
                hash = node.Format;
                if (hash == null || !hash.HasValidLength)
                {
                    throw new InvalidOperationException(ResourceLoader.DecodeString2(89959));
                }
            }
            if (this.IsStopping)
            { return null; }
            if (hash == null || !hash.HasValidLength)
            {
                throw new InvalidOperationException(ResourceLoader.DecodeString2(89896));
            }
            this.hashCache[node] = key = hash.Algorithm.ToString() + ResourceLoader.DecodeString2(90086) + hash.HexString;
            return key;
        }
        catch (Exception ex)
        {
            if (this.IsStopping)
            { return null; }
            this.HasFailed = true;
            this.LogError(ResourceLoader.DecodeString2(90084) + node.FullPath + ResourceLoader.DecodeString2(90063) + ex.Message);
            node.State = Priority.High;
            node.Name = ex.Message;
            this.RaiseError(ex.Message, new FsNode(node)
            {
                Content = node.FullPath
            });
            return null;
        }
    }

    /// <summary>
    /// Size and write time are checked before opening, the stream length after opening, and both
    /// again after hashing. The file is opened with FileShare.ReadWrite, so a concurrent writer
    /// could change it mid-hash, and any mismatch throws. The throw is caught and logged by
    /// GetContentKey.
    /// </summary>
    private HashValue ComputeLocalHash(FsNode node)
    {
        if (this.IsStopping)
        { return null; }
        string path = node.FullPath;
        DateTime modified = LongPathFile.GetLastWriteTime(path);
        if (modified != node.Modified || LongPathFile.GetFileSize(path) != node.Size)
        {
            throw new InvalidOperationException(ResourceLoader.DecodeString2(89749));
        }
        using (var stream = LongPathFile.OpenReadStream(path, System.IO.FileShare.ReadWrite))
        {
            if (stream.Length != node.Size)
            {
                throw new InvalidOperationException(ResourceLoader.DecodeString2(89749));
            }
            HashValue hash = this.CreateFileHash(4, stream, stream.Length);
            if (this.IsStopping)
            { return null; }
            if (stream.Length != node.Size || LongPathFile.GetLastWriteTime(path) != modified)
            {
                throw new InvalidOperationException(ResourceLoader.DecodeString2(89749));
            }
            // Adds one for each file hashed.
            this.BytesRead = this.BytesRead + 1;
            return hash;
        }
    }

    /// <summary>
    /// Looks up target entries by name, trying an exact match before a case-insensitive one. A null
    /// folder gives an empty index. For each exact name the first child wins, and likewise for each
    /// case-folded name. With "Readme" and "README" present, Find("README") returns the second,
    /// while Find("readme") returns "Readme".
    /// </summary>
    private sealed class NameIndex
    {
        private readonly Dictionary<string, FsNode> exactNames;
        private readonly Dictionary<string, FsNode> caseInsensitiveNames;

        public NameIndex(FsNode folder)
        {
            this.exactNames = new Dictionary<string, FsNode>(StringComparer.Ordinal);
            this.caseInsensitiveNames = new Dictionary<string, FsNode>(StringComparer.OrdinalIgnoreCase);
            if (folder == null)
            {
                return;
            }
            FsNode[] children = folder.Children;
            for (int i = 0; i < children.Length; i++)
            {
                FsNode child = children[i];
                if (this.exactNames.ContainsKey(child.Content))
                {
                    continue;
                }
                this.exactNames.Add(child.Content, child);
                if (!this.caseInsensitiveNames.ContainsKey(child.Content))
                {
                    this.caseInsensitiveNames.Add(child.Content, child);
                }
            }
        }

        public FsNode Find(string name)
        {
            FsNode found;
            if (this.exactNames.TryGetValue(name, out found))
            {
                return found;
            }
            if (!this.caseInsensitiveNames.TryGetValue(name, out found))
            {
                return null;
            }
            return found;
        }
    }
}

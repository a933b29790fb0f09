using System;

/// <summary>
/// Lists a remote folder into its node, every key below the prefix, and takes each file's
/// content hash from the listing cache while its size and time still match. folder and caption
/// name the cache (a subfolder per definition, a file per side).
/// </summary>
internal sealed class RemoteScanJob : JobBase2
{
    private readonly LeafNode root;

    public RemoteScanJob(FsNode node, EntryAttributes attributes, string folder, string caption) : base(attributes, folder, caption)
    {
        this.root = (LeafNode)node;
        this.root.IsDirectory = true;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        { return; }
        this.Begin();
        BucketEntry location = this.root.Location;
        PageCache cache = this.ExecuteTransfer(this.Account, location);
        if (this.IsStopping)
        { return; }
        string prefix = string.IsNullOrEmpty(this.root.Key) ? string.Empty : this.root.Key.TrimEnd('/') + "/";
        this.SetStatus(this.root.FullPath, true);
        PagedFetchCommand command = new PagedFetchCommand(location.Bucket, prefix)
        {
            Account = this.Account,
            PageLoaded = (sender, e) =>
            {
                foreach (SessionToken token in e.Target.Items)
                {
                    this.AddEntry(token, prefix, cache);
                }
                this.SetStatus(this.root.FullPath);
            }
        };
        if (!WorkerPool.TryExecute(command) || command.IsFailed)
        {
            throw new Exception(command.Description);
        }
        if (this.IsStopping)
        { return; }
        this.LogSummary(this.root.FullPath);
    }

    /// <summary>
    /// A key ending in '/' only makes its folders; the listing cache files are left out.
    /// </summary>
    private void AddEntry(SessionToken token, string prefix, PageCache cache)
    {
        if (this.IsIgnoredFile(token) || !token.Key.StartsWith(prefix, StringComparison.Ordinal))
        {
            return;
        }
        string[] parts = token.Key.Substring(prefix.Length).Split('/');
        FsNode folder = this.root;
        for (int i = 0; i < parts.Length - 1; i++)
        {
            folder = folder.GetFolder(parts[i]);
        }
        string name = parts[parts.Length - 1];
        if (name.Length == 0)
        {
            return;
        }
        FsNode file = folder.Add(folder.CreateChild(name));
        file.Size = token.Revision;
        file.Modified = token.Expires;
        file.Format = cache.Find(token.Key, token.Revision, token.Expires);
    }
}

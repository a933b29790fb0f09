using System;

/// <summary>
/// Scans a local folder into its node: folders and files with their sizes and write times. A
/// folder that does not exist yet gives an empty tree; an entry that cannot be read is kept,
/// marked unreadable, and the scan goes on.
/// </summary>
internal sealed class LocalScanJob : JobBase2
{
    private readonly FsNode root;

    public LocalScanJob(FsNode node, EntryAttributes attributes) : base(attributes, null, null)
    {
        this.root = node;
        this.root.IsDirectory = true;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        { return; }
        this.Begin();
        if (LongPathFile.DirectoryExists(this.root.FullPath))
        {
            this.Scan(this.root);
        }
        if (this.IsStopping)
        { return; }
        this.LogSummary(this.root.FullPath);
    }

    private void Scan(FsNode folder)
    {
        this.SetStatus(folder.FullPath);
        string[] entries;
        try
        {
            entries = LongPathFile.GetAllEntries(folder.FullPath);
        }
        catch (Exception ex)
        {
            this.MarkUnreadable(folder, ex);
            return;
        }
        foreach (string entry in entries)
        {
            if (this.IsStopping)
            { return; }
            FsNode child = folder.Add(folder.CreateChild(LongPathFile.GetFileName(entry)));
            try
            {
                // Linked folders are left out, so a link back up the tree cannot loop the scan.
                if (LongPathFile.IsDirectory(entry))
                {
                    child.IsDirectory = true;
                    if (!LongPathFile.IsSymbolicLink(entry))
                    {
                        this.Scan(child);
                    }
                    continue;
                }
                child.Size = LongPathFile.GetFileSize(entry);
                child.Modified = LongPathFile.GetLastWriteTime(entry);
            }
            catch (Exception ex)
            {
                this.MarkUnreadable(child, ex);
            }
        }
    }

    private void MarkUnreadable(FsNode node, Exception ex)
    {
        this.LogError(node.FullPath + ": " + ex.Message);
        this.RaiseError(ex.Message, node);
    }
}

using System;
using System.Linq;
using System.Threading;

/// <summary>
/// Runs the compared transfer: copies every new or changed file of the source (upload, download
/// or server-side copy by PlatformIndex), makes the folders, and deletes the destination entries
/// the planner registered. A file that fails is raised through ErrorRaised and the run goes on.
/// </summary>
internal sealed class TreeTransferJob : JobBase2
{
    private readonly FsNode source;
    private readonly FsNode target;
    private readonly ResultRecord record;
    private PageCache cache;

    public TreeTransferJob(FsNode source, FsNode target, ResultRecord record, string folder) : base(record.options, folder, ResourceLoader.LookupString(19873))
    {
        this.source = source;
        this.target = target;
        this.record = record;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        { return; }
        this.Begin();
        LeafNode remoteTarget = this.target as LeafNode;
        // Uploads note the hash of each file sent, for the next run's duplicate check.
        if (remoteTarget != null && this.source is RootNode)
        {
            this.cache = this.ExecuteTransfer(this.Account, remoteTarget.Location);
        }
        if (this.target is RootNode)
        {
            LongPathFile.CreateDirectory(this.target.FullPath);
        }
        this.Copy(this.source, this.target.FullPath);
        if (this.IsStopping)
        { return; }
        this.Remove(this.target);
        if (this.cache != null)
        {
            this.PushFile(this.Account, remoteTarget.Location, this.cache);
        }
        if (this.IsStopping)
        { return; }
        this.LogSummary(this.source.FullPath);
    }

    private void Copy(FsNode folder, string targetPath)
    {
        foreach (FsNode child in folder.Children)
        {
            if (this.IsStopping)
            { return; }
            if (child.State == Priority.High || child.State == Priority.Highest)
            {
                continue;
            }
            string path = this.target.Combine(targetPath, child.Content);
            try
            {
                if (child.IsDirectory)
                {
                    if (this.target is RootNode)
                    {
                        LongPathFile.CreateDirectory(path);
                    }
                    this.Copy(child, path);
                    continue;
                }
                if (child.State != Priority.Low && child.State != Priority.Normal)
                {
                    continue;
                }
                this.SetStatus(child.FullPath);
                this.CopyFile(child, path);
            }
            catch (Exception ex)
            {
                this.Fail(child, ex.Message);
            }
        }
    }

    private void CopyFile(FsNode node, string path)
    {
        LeafNode from = node as LeafNode;
        LeafNode to = new LeafNode(path);
        switch (this.record.PlatformIndex)
        {
            case 0:
                UrlDownload upload = new UrlDownload(to.Bucket, to.Key, node.FullPath)
                {
                    Account = this.Account
                };
                Run(upload, WorkerPool.TryExecute(upload));
                if (this.cache != null)
                {
                    using (var stream = LongPathFile.OpenReadStream(node.FullPath, System.IO.FileShare.ReadWrite))
                    {
                        this.cache.Set(to.Key, node.Size, node.Modified, this.CreateFileHash(4, stream, stream.Length));
                    }
                }
                break;
            case 1:
                this.Download(from, path);
                break;
            default:
                DirectCopyJob copy = new DirectCopyJob(from.Bucket, Token(from), to.Bucket, to.Key)
                {
                    Account = this.Account
                };
                Run(copy, WorkerPool.TryExecute(copy));
                break;
        }
    }

    private void Download(LeafNode node, string path)
    {
        JobBase finished = null;
        using (ManualResetEvent done = new ManualResetEvent(false))
        {
            ItemTransfer.CreateTransfer(node.Bucket, Token(node), path, null, this.Account, node.Modified, (sender, e) =>
            {
                finished = (JobBase)sender;
                done.Set();
            });
            done.WaitOne();
        }
        Run(finished, true);
    }

    private static SessionToken Token(LeafNode node)
    {
        return new SessionToken(node.Key)
        {
            Revision = node.Size,
            Expires = node.Modified
        };
    }

    private static void Run(JobBase job, bool started)
    {
        if (!started || job.IsFailed)
        {
            throw new Exception(job.Description);
        }
    }

    /// <summary>
    /// Deletes the destination entries marked as registered: local ones on disk, remote ones
    /// through the batch delete.
    /// </summary>
    private void Remove(FsNode folder)
    {
        FsNode[] marked = folder.Children.Where(node => node.State == Priority.Highest).ToArray();
        foreach (FsNode child in marked)
        {
            if (this.IsStopping)
            { return; }
            if (child is RootNode)
            {
                FileToggleTask delete = new FileToggleTask(child.FullPath);
                if (!WorkerPool.TryExecute(delete) || delete.IsFailed)
                {
                    this.Fail(child, delete.Description);
                }
            }
        }
        LeafNode[] remote = marked.OfType<LeafNode>().Where(node => !node.IsDirectory).ToArray();
        if (remote.Length != 0)
        {
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                AutoReleaseRefCounted tracker = new AutoReleaseRefCounted
                {
                    RefCount = 1L,
                    Released = (sender, e) => done.Set()
                };
                ItemSyncHelper.DeleteObjects(remote[0].Bucket, remote.Select(Token).ToArray(), tracker);
                tracker.ReleaseAndNotify();
                done.WaitOne();
            }
        }
        foreach (FsNode child in folder.Children.Where(node => node.IsDirectory && node.State != Priority.Highest))
        {
            this.Remove(child);
        }
    }

    private void Fail(FsNode node, string message)
    {
        this.LogError(node.FullPath + ": " + message);
        this.RaiseError(message, new FsNode(node)
        {
            Content = node.FullPath
        });
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Plans which entries a transfer leaves out: tests the definition's mapping groups against
/// entries, and marks the duplicates registered with it.
/// </summary>
internal sealed class SyncPlanner
{
    private readonly ConditionGroup[] groups;
    private readonly Dictionary<FsNode, FsNode> pending = new Dictionary<FsNode, FsNode>();

    public SyncPlanner(ConditionGroup[] groups, FsNode source, FsNode target)
    {
        this.groups = groups ?? new ConditionGroup[0];
    }

    /// <summary>
    /// Groups that can match: enabled and holding at least one condition.
    /// </summary>
    public ConditionGroup[] EnabledRoots => this.groups.Where(group => group.IsEnabled && !EnumerableExtensions.IsNullOrEmpty(group.Conditions)).ToArray();

    public bool HasRoots => this.EnabledRoots.Length != 0;

    /// <summary>
    /// Nothing to keep: the duplicate search pairs each folder with its counterpart by name itself.
    /// </summary>
    public void SyncPair(FsNode source, FsNode target, Func<bool> cancelled)
    {
    }

    /// <summary>
    /// True when the group's conditions hold for the entry, tested on its path below root.
    /// </summary>
    public bool TryRemove(ConditionGroup group, FsNode node, FsNode root)
    {
        return group.EvaluateAll(new RequestContext(node, root));
    }

    /// <summary>
    /// Records the entry as a duplicate of keeper; ProcessPending marks it.
    /// </summary>
    public void Register(FsNode node, FsNode root, ConditionGroup group, FsNode keeper, FsNode keeperRoot)
    {
        lock (this.pending)
        {
            this.pending[node] = keeper;
        }
    }

    public void ProcessPending(Func<bool> cancelled)
    {
        lock (this.pending)
        {
            foreach (KeyValuePair<FsNode, FsNode> entry in this.pending)
            {
                if (cancelled())
                {
                    return;
                }
                entry.Key.State = Priority.Highest;
                entry.Key.Name = entry.Value.FullPath;
            }
            this.pending.Clear();
        }
    }

    /// <summary>
    /// Marks a folder left with nothing but marked entries as marked too, so the transfer makes
    /// no empty folder for it.
    /// </summary>
    public void Sync(FsNode root, Func<bool> cancelled)
    {
        this.MarkFolders(root, cancelled);
    }

    private bool MarkFolders(FsNode folder, Func<bool> cancelled)
    {
        FsNode[] children = folder.Children;
        bool allMarked = children.Length != 0;
        foreach (FsNode child in children)
        {
            if (cancelled())
            {
                return false;
            }
            bool marked = child.IsDirectory ? this.MarkFolders(child, cancelled) : child.State == Priority.Highest;
            allMarked &= marked;
        }
        if (allMarked && folder.Parent != null)
        {
            folder.State = Priority.Highest;
        }
        return allMarked;
    }
}

using System;
using System.Linq;

/// <summary>
/// Compares the scanned trees and sets each entry's State (see FsNode). Entries already marked
/// unreadable or registered by the planner keep their mark.
/// </summary>
internal sealed class TreeCompareJob : JobBase2
{
    private readonly FsNode source;
    private readonly FsNode target;

    public TreeCompareJob(FsNode source, FsNode target, EntryAttributes attributes) : base(attributes, null, null)
    {
        this.source = source;
        this.target = target;
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        { return; }
        this.Begin();
        this.Compare(this.source, this.target);
        if (this.IsStopping)
        { return; }
        this.LogSummary(this.source.FullPath);
    }

    private void Compare(FsNode folder, FsNode counterpartFolder)
    {
        this.SetStatus(folder.FullPath);
        FsNode[] targets = counterpartFolder == null ? new FsNode[0] : counterpartFolder.Children;
        bool[] paired = new bool[targets.Length];
        foreach (FsNode child in folder.Children)
        {
            if (this.IsStopping)
            { return; }
            int index = Array.FindIndex(targets, node => node.IsDirectory == child.IsDirectory && string.Equals(node.Content, child.Content, StringComparison.Ordinal));
            if (index < 0)
            {
                index = Array.FindIndex(targets, node => node.IsDirectory == child.IsDirectory && string.Equals(node.Content, child.Content, StringComparison.OrdinalIgnoreCase));
            }
            FsNode counterpart = index < 0 ? null : targets[index];
            if (index >= 0)
            {
                paired[index] = true;
            }
            if (child.IsDirectory)
            {
                this.Compare(child, counterpart);
            }
            SetState(child, counterpart == null ? Priority.Low : (child.IsDirectory || IsSame(child, counterpart) ? Priority.Lowest : Priority.Normal));
        }
        for (int i = 0; i < targets.Length; i++)
        {
            if (!paired[i])
            {
                MarkOnlyInTarget(targets[i]);
            }
        }
    }

    /// <summary>
    /// Same when the sizes match and, where both hashes are known, the hashes too; without hashes
    /// a source written after the destination counts as changed.
    /// </summary>
    private static bool IsSame(FsNode node, FsNode counterpart)
    {
        if (node.Size != counterpart.Size)
        {
            return false;
        }
        if (node.Format != null && counterpart.Format != null && node.Format.Algorithm == counterpart.Format.Algorithm)
        {
            return node.Format.HasSameBytes(counterpart.Format);
        }
        return node.Modified <= counterpart.Modified;
    }

    private static void SetState(FsNode node, Priority state)
    {
        if (node.State != Priority.High && node.State != Priority.Highest)
        {
            node.State = state;
        }
    }

    private static void MarkOnlyInTarget(FsNode node)
    {
        SetState(node, Priority.Low);
        foreach (FsNode child in node.Children)
        {
            MarkOnlyInTarget(child);
        }
    }
}

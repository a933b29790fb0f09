using System;
using System.Collections.Generic;

/// <summary>
/// One entry of a scanned tree. The root holds the whole path in Content; a child holds its name
/// and gets its path from its parent. State is the compare result: Unknown until compared,
/// Lowest the same on both sides, Low present on this side only, Normal changed, High unreadable
/// (Name then holds the error), Highest registered by the planner (Name holds the kept path).
/// </summary>
internal class FsNode
{
    public string Content;
    public string Name;
    public long Size;
    public DateTime Modified;
    public HashValue Format;
    public Priority State = Priority.Unknown;
    public bool IsDirectory;
    public bool IsArchive;
    public FsNode Parent;
    private readonly List<FsNode> items = new List<FsNode>();

    public FsNode(string content, string name)
    {
        this.Content = content;
        this.Name = name;
    }

    /// <summary>
    /// Copies the entry alone: no parent and no children, so FullPath is the copy's Content.
    /// </summary>
    public FsNode(FsNode node) : this(node.Content, node.Name)
    {
        this.Size = node.Size;
        this.Modified = node.Modified;
        this.Format = node.Format;
        this.State = node.State;
        this.IsDirectory = node.IsDirectory;
        this.IsArchive = node.IsArchive;
    }

    public bool IsMissing => this.State == Priority.High;

    public FsNode[] Children => this.items.ToArray();

    public string FullPath => this.Parent == null ? this.Content : this.Parent.Combine(this.Parent.FullPath, this.Content);

    /// <summary>
    /// The path below the tree's root, parts joined by '/'; empty for the root.
    /// </summary>
    public string RelativePath => this.Parent == null ? string.Empty : (this.Parent.Parent == null ? this.Content : this.Parent.RelativePath + "/" + this.Content);

    internal virtual string Combine(string folder, string name)
    {
        return string.IsNullOrEmpty(folder) ? name : folder.TrimEnd('/') + "/" + name;
    }

    public FsNode Add(FsNode child)
    {
        child.Parent = this;
        this.items.Add(child);
        return child;
    }

    /// <summary>
    /// The child folder of that name, made when missing.
    /// </summary>
    public FsNode GetFolder(string name)
    {
        foreach (FsNode child in this.items)
        {
            if (child.IsDirectory && string.Equals(child.Content, name, StringComparison.Ordinal))
            {
                return child;
            }
        }
        FsNode folder = this.Add(this.CreateChild(name));
        folder.IsDirectory = true;
        return folder;
    }

    public virtual FsNode CreateChild(string name)
    {
        return new FsNode(name, null);
    }
}

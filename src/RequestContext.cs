using System;

/// <summary>
/// What a Condition2 tests about one tree entry: its name, its path below the tree's root with
/// '/' separators, the folder flag, whether it sits in the root itself, a number (the size) and
/// its write time.
/// </summary>
internal sealed class RequestContext
{
    public string _Name;
    public string FullPath;
    public bool is_Folder;
    public bool IsRoot;
    public long CreationDate;
    public DateTime LastWriteTime;

    public RequestContext(FsNode node, FsNode root)
    {
        this._Name = NormalizeName(node.Content);
        this.FullPath = NormalizeName(node.RelativePath);
        this.is_Folder = node.IsDirectory;
        this.IsRoot = node.Parent == root;
        this.CreationDate = node.Size;
        this.LastWriteTime = node.Modified;
    }

    /// <summary>
    /// Backslashes become '/', so patterns written with either separator match the same paths.
    /// </summary>
    public static string NormalizeName(string name)
    {
        return name == null ? null : name.Replace('\\', '/');
    }
}

/// <summary>
/// A node of a local tree: paths are joined as file-system paths.
/// </summary>
internal sealed class RootNode : FsNode
{
    public RootNode(string path) : base(path, null)
    {
    }

    internal override string Combine(string folder, string name)
    {
        return LongPathFile.Combine(folder, name);
    }

    public override FsNode CreateChild(string name)
    {
        return new RootNode(name);
    }
}

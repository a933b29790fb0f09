/// <summary>
/// A node of a remote tree; the root's Content is "bucket/prefix" and keys are joined by '/'.
/// </summary>
internal sealed class LeafNode : FsNode
{
    public LeafNode(string path) : base(path, null)
    {
    }

    /// <summary>
    /// The bucket is the text before the first '/', the key the rest of FullPath.
    /// </summary>
    public string Bucket
    {
        get
        {
            string path = this.FullPath.TrimStart('/');
            int index = path.IndexOf('/');
            return index < 0 ? path : path.Substring(0, index);
        }
    }

    public string Key
    {
        get
        {
            string path = this.FullPath.TrimStart('/');
            int index = path.IndexOf('/');
            return index < 0 ? string.Empty : path.Substring(index + 1);
        }
    }

    public BucketEntry Location => new BucketEntry(this.Bucket, this.Key);

    public override FsNode CreateChild(string name)
    {
        return new LeafNode(name);
    }
}

/// <summary>
/// Deletes the path in bv_: a whole tree for a directory, otherwise a single file.
/// </summary>
internal sealed class FileToggleTask : FileTask
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(57479) + bv_;
    }

    public FileToggleTask(string path)
    {
        bv_ = path;
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
			if(LongPathFile.IsDirectory(bv_))
			{
				LongPathFile.DeleteTree(bv_);
			}
			else
			{
				LongPathFile.DeleteFile(bv_);
			}
			LogSummary(ResourceLoader.LookupString(73572) + bv_);
		}
	}

    public override string ToString()
    {
        return ResourceLoader.LookupString(73538) + bv_;
    }
}

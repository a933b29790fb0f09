/// <summary>
/// Deletes the path in LocalPath: a whole tree for a directory, otherwise a single file.
/// </summary>
internal sealed class FileToggleTask : FileTask
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(57479) + LocalPath;
    }

    public FileToggleTask(string path)
    {
        LocalPath = path;
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
			if(LongPathFile.IsDirectory(LocalPath))
			{
				LongPathFile.DeleteTree(LocalPath);
			}
			else
			{
				LongPathFile.DeleteFile(LocalPath);
			}
			LogSummary(ResourceLoader.LookupString(73572) + LocalPath);
		}
	}

    public override string ToString()
    {
        return ResourceLoader.LookupString(73538) + LocalPath;
    }
}

/// <summary>
/// Makes sure the directory in LocalPath exists.
/// </summary>
internal sealed class FileEnsureTask : FileTask
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(73717) + LocalPath;
    }

    public FileEnsureTask(string path)
    {
        LocalPath = path;
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
			if(LongPathFile.DirectoryExists(LocalPath))
			{
				LogSummary(ResourceLoader.LookupString(70002) + LocalPath);
			}
			else
			{
				// The result of this call is not used. Existence is checked again afterwards, and
				// the task fails if the directory is still missing.
				LongPathFile.CanCreateDirectory(LocalPath);
				if(LongPathFile.DirectoryExists(LocalPath) == false)
				{
					throw new System.Exception(ResourceLoader.LookupString(69992) + LocalPath);
				}
				LogSummary(ResourceLoader.LookupString(69958) + LocalPath);
			}
		}
	}

    public override string ToString()
    {
        return ResourceLoader.LookupString(69917) + LocalPath;
    }
}

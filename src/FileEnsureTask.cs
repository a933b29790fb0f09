/// <summary>
/// Makes sure the directory in bv_ exists.
/// </summary>
internal sealed class FileEnsureTask : FileTask
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(73717) + bv_;
    }

    public FileEnsureTask(string path)
    {
        bv_ = path;
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
			if(LongPathFile.DirectoryExists(bv_))
			{
				LogSummary(ResourceLoader.LookupString(70002) + bv_);
			}
			else
			{
				// The result of this call is not used. Existence is checked again afterwards, and
				// the task fails if the directory is still missing.
				LongPathFile.CanCreateDirectory(bv_);
				if(LongPathFile.DirectoryExists(bv_) == false)
				{
					throw new System.Exception(ResourceLoader.LookupString(69992) + bv_);
				}
				LogSummary(ResourceLoader.LookupString(69958) + bv_);
			}
		}
	}

    public override string ToString()
    {
        return ResourceLoader.LookupString(69917) + bv_;
    }
}

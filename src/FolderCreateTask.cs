/// <summary>
/// Service request that creates one folder by name.
/// </summary>
internal sealed class FolderCreateTask : ServiceRequest
{
    private readonly string folderName;

    protected override string Label()
    {
        return ResourceLoader.LookupString(58094) + folderName + ResourceLoader.LookupString(57755);
    }

    public FolderCreateTask(string name) : base(ResourceLoader.LookupString(57734))
    {
        folderName = name;
    }

    public override void Execute()
    {
		// The request runs only while bd_ is false; otherwise Execute does nothing.
		if(IsCancelled == false)
		{
			Begin();
			// The folder name is attached as a request value before the call is sent.
			SetParameter(ResourceLoader.LookupString(57417), folderName);
			GetText(null, null);
        	LogSummary(ResourceLoader.LookupString(57461) + folderName);
		}
	}
}

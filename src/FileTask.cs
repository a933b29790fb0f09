/// <summary>
/// Base for local and upload tasks; starts with LogsStart cleared.
/// </summary>
internal abstract class FileTask : JobBase
{

    public FileTask()
    {
        LogsStart = false;
    }
}

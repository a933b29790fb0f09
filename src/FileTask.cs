/// <summary>
/// Base for local and upload tasks; starts with gy cleared.
/// </summary>
internal abstract class FileTask : JobBase
{

    public FileTask()
    {
        gy = false;
    }
}

/// <summary>
/// A job a WorkerPool started or completed.
/// </summary>
internal sealed class EntryEventArgs : System.EventArgs
{
    public readonly JobBase Job;

    public EntryEventArgs(JobBase job)
    {
        Job = job;
    }
}

internal delegate void ChangeDelegate(object sender, EntryEventArgs e);

using System.IO;

/// <summary>
/// Downloads an object with one request.
/// </summary>
internal sealed class SingleDownloadJob : DownloadJobBase
{
    public SingleDownloadJob(string bucket, SessionToken token, string path, string region)
        : base(bucket, token, path)
    {
    }

    public override void Execute()
    {
        if (IsCancelled)
            return;
        Begin();
        LongPathFile.CreateDirectory(LongPathFile.GetDirectoryName(TargetPath));
        using (FileStream stream = LongPathFile.OpenStream(TempPath, FileMode.Create))
        {
            ReadRange(stream, 0L, -1L);
        }
        Complete();
    }
}

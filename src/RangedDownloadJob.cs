using System;
using System.IO;

/// <summary>
/// Downloads a large object in ranged parts of the multipart size, one request a part, from
/// offset on.
/// </summary>
internal sealed class RangedDownloadJob : DownloadJobBase
{
    private readonly long offset;

    public RangedDownloadJob(string bucket, SessionToken token, string path, long offset, string region)
        : base(bucket, token, path)
    {
        this.offset = offset;
    }

    public override void Execute()
    {
        if (IsCancelled)
            return;
        Begin();
        LongPathFile.CreateDirectory(LongPathFile.GetDirectoryName(TargetPath));
        long partSize = Math.Max(1L, AppSettings.Instance.MaxCacheBytes.LongValue);
        using (FileStream stream = LongPathFile.OpenStream(TempPath, FileMode.OpenOrCreate))
        {
            stream.Position = offset;
            for (long position = offset; position < Item.Revision && !IsStopping; position += partSize)
            {
                ReadRange(stream, position, Math.Min(partSize, Item.Revision - position));
            }
        }
        Complete();
    }
}

using System;
using System.IO;
using System.Net;

/// <summary>
/// Base of the download jobs: one object of a bucket into a local file, written under a temporary
/// name and moved into place when whole; the file then takes ModifiedTime as its date, else the object's.
/// </summary>
internal abstract class DownloadJobBase : ProgressCopier
{
    public DateTime? ModifiedTime;

    protected readonly SessionToken Item;

    protected DownloadJobBase(string bucket, SessionToken token, string path)
    {
        BucketName = bucket;
        ObjectKey = token.Key;
        VersionId = token.Label;
        TargetPath = path;
        TotalBytes = token.Revision > 0L ? token.Revision : -1L;
        Item = token;
    }

    protected override string Label()
    {
        return ObjectKey;
    }

    protected string TempPath
    {
        get
        {
            return TargetPath + ResourceLoader.LookupString(46974);
        }
    }

    /// <summary>
    /// Copies length bytes of the object from offset into target; a negative length reads to the end.
    /// </summary>
    protected void ReadRange(Stream target, long offset, long length)
    {
        HttpWebRequest request = SendRequest(WebRequestMethods.Http.Get, null, null, null);
        if (length >= 0L)
            request.AddRange(offset, offset + length - 1L);
        using (HttpWebResponse response = GetResponse(request))
        using (Stream stream = response.GetResponseStream())
        {
            CopyStream(stream, target, true);
        }
    }

    protected void Complete()
    {
        if (IsStopping)
        {
            LongPathFile.DeleteFile(TempPath);
            return;
        }
        LongPathFile.MoveFile(TempPath, TargetPath);
        LongPathFile.SetLastWriteTime(TargetPath, ModifiedTime ?? Item.Expires);
        LogSummary(ObjectKey + " -> " + TargetPath);
    }
}

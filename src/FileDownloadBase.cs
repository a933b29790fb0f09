/*
 * Sends the bytes of a local file, starting at ResumeOffset, as the body of one HTTP request, and
 * keeps a response header value as Title. Execute may first hash the same byte range and turn the
 * hash into request headers or into the value passed to SendRequest. It then reopens the file and
 * copies it through a ThrottledStream that can stop on cancellation. Subclasses set the paths,
 * sizes and offset before calling base.Execute.
 */
using System;
using System.IO;
using System.Net;

internal abstract class FileDownloadBase : LocalCopyTask
{
    /// <summary>
    /// Position in TargetPath where both the hash and the sent bytes start; zero unless a subclass
    /// sets it.
    /// </summary>
    protected long ResumeOffset;

    protected bool IsBlocked
    {
        get
        {
            // True while the task is running or when the CheckForUpdates setting is on; the file
            // is hashed only then.
            return this.IsRunning || AppSettings.Instance.CheckForUpdates.Value;
        }
    }

    public override void Execute()
    {
        if (IsCancelled)
            return;

        // The limit is 5 × 1024³ = 5,368,709,120 bytes: a size of exactly that passes, and one
        // byte more throws before anything is read.
        if (this.TotalBytes > 5L * 1024L * 1024L * 1024L)
            throw new Exception(ResourceLoader.LookupString(52080) + this.SourcePath + ResourceLoader.LookupString(52014));

        string file_hash = ResourceLoader.LookupString(52179);

        if (this.TotalBytes > 0L)
        {
            if (IsBlocked)
            {
                this.IsLoading = true;
                try
                {
                    using (FileStream fileStream = LongPathFile.OpenReadStream(TargetPath, FileShare.ReadWrite))
                    {
                        fileStream.Position = this.ResumeOffset;

                        // Signing the payload forces hash kind 4; otherwise the kind comes from
                        // the ColumnCount setting.
                        var hashKind = !this.Account.SignPayload ? AppSettings.Instance.ColumnCount : 4;

                        HashValue hash = this.CreateFileHash(hashKind, fileStream, this.TotalBytes);

                        if (!this.Worker.HasTitle)
                            this.SetHeader(RecordParser.FindPrimaryEntry(hash));

                        if (!this.Account.SignPayload)
                            this.SetHeader(RecordParser.FindSecondaryEntry(hash));
                        else
                            file_hash = hash.HexString;
                    }
                }
                catch
                {
                    this.LogError(ResourceLoader.LookupString(64902) + TargetPath);
                    throw;
                }
                finally
                {
                    this.IsLoading = false;
                }
                if (IsCancelled)
                    return;
            }
        }

        this.ReadFrom(this.ResumeOffset);

        HttpWebRequest req = this.SendRequest(ResourceLoader.LookupString(64618), file_hash, new int?(-1), null);
        req.ContentLength = this.TotalBytes;
        this.IsSaving = true;

        // A fresh stream positioned at ResumeOffset is needed because the hashing stream has
        // already been moved and disposed.
        using (FileStream f = LongPathFile.OpenReadStream(TargetPath, FileShare.ReadWrite))
        {
            f.Position = this.ResumeOffset;

            using (ThrottledStream ss = new ThrottledStream(req.GetRequestStream(), BufferSize, new Func<bool>(this.IsCancelledCheck)))
            {
                // Only when Worker has no title must the file's full length equal TotalBytes; a
                // file whose size changed since TotalBytes was set is refused before CopyStream
                // sends a byte.
                if (!this.Worker.HasTitle && f.CanSeek && f.Length != this.TotalBytes)
                    throw new Exception(ResourceLoader.LookupString(64601));

                this.CopyStream(f, ss, true);
            }
        }

        if (IsCancelled)
            return;

        using (HttpWebResponse resp = this.GetResponse(req))
        {
            this.Title = resp.Headers[ResourceLoader.LookupString(64692)];

            using (Stream rs = resp.GetResponseStream())
            {
                new StreamReader(rs).ReadToEnd();
            }
        }
    }

    protected FileDownloadBase()
    {
    }

    /// <summary>
    /// Handed to ThrottledStream as a Func&lt;bool&gt; so it can query cancellation while copying.
    /// </summary>
    private bool IsCancelledCheck()
    {
        return IsCancelled;
    }
}

/*
 * Copies one inclusive byte range of a source object into a part of a multipart upload on the
 * destination. Tasks that share one Worker lock it, so the first of them either starts the upload
 * through SegmentDownload or, when Worker.Title already holds an upload id, records the parts
 * already on the server through EntryListFetcher. Each task then sends its range unless a matching
 * entry already exists, and OnFinished records the part. The task that completes Worker claims it
 * through Worker.Revision and calls FetchRemote up to three times.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using cylelin.lib;

internal sealed class ChannelSync : LocalCopyTask
{
    /// <summary>
    /// Synchronized fires after a new upload is started, Connected after FetchRemote succeeds, and
    /// Dropped when this task fails or all three FetchRemote attempts fail.
    /// </summary>
    public EventHandler Connected, Synchronized, Dropped;

    private readonly string sourceBucket;
    private readonly SessionToken sourceObject;

    private readonly long rangeStart;
    private readonly long rangeEnd;

    /// <summary>
    /// These are applied as headers only to the request that starts the upload; null skips them.
    /// </summary>
    private readonly SortedDictionary<string, string> metadata;
    private readonly SettingPair[] headers;

    protected override string Label()
    {
        return string.Format(ResourceLoader.LookupString(50083), Size, Offset, sourceBucket, sourceObject.Key, BucketName, ObjectKey);
    }

    /// <param name="sourceBucket">Source bucket</param>
    /// <param name="sourceObject">Source object</param>
    /// <param name="rangeStart">Beginning of the copied range</param>
    /// <param name="rangeEnd">Ending of the copied range</param>
    /// <param name="size">Order number of part</param>
    /// <param name="offset">Number of parts</param>
    /// <param name="bucketName">Bucket name</param>
    /// <param name="objectKey">Object</param>
    /// <param name="metadata">Metadata</param>
    /// <param name="headers">Headers</param>
    public ChannelSync(string sourceBucket, SessionToken sourceObject, long rangeStart, long rangeEnd, long size, long offset, string bucketName, string objectKey, SortedDictionary<string, string> metadata, SettingPair[] headers)
    {
        this.sourceBucket = sourceBucket;
        // The range is inclusive, so rangeStart 0 and rangeEnd 1023 give TotalBytes 1024.
        TotalBytes = rangeEnd - rangeStart + 1;
        this.rangeStart = rangeStart;
        this.headers = headers;
        this.sourceObject = sourceObject;
        Offset = offset;
        Size = size;
        this.rangeEnd = rangeEnd;
        this.metadata = metadata;
        BucketName = bucketName;
        ObjectKey = objectKey;

        Completed += this.OnFinished;
    }

    public override void Execute()
    {
        // Thread safe get of multipart info
        try
        {
            // Worker is shared by the tasks of one upload, so this lock lets only one of them
            // start or load the upload while the rest wait.
            var syncLock = Worker;
            System.Threading.Monitor.Enter(syncLock);

            // IsEnabled is set after the attempt even if starting the upload failed, so later
            // tasks never retry setup.
            if (!Worker.IsEnabled)
            {
                // An empty Title means there is no upload id yet; otherwise the upload is being
                // resumed and the server's existing parts are recorded.
                if (string.IsNullOrEmpty(Worker.Title))
                {
                    Begin();
                    Worker.SetOwner(Info);
                    InitiateUpload();
                }
                else
                {
                    foreach (ItemRecord2 part in ListParts())
                        Worker.AddEntry(part);
                }
            }

            Worker.IsEnabled = true;
        }
        finally
        {
            Monitor.Exit(Worker);
        }

        // This is read outside the lock: if starting the upload failed, Title is still empty and
        // every task sharing Worker throws here.
        if (string.IsNullOrEmpty(Worker.Title))
        {
            throw new Exception(ResourceLoader.LookupString(49778));
        }

        // A part already recorded with the same Size and TotalBytes is not copied again, so a
        // resumed upload only sends the ranges it is missing.
        if (!Worker.ContainsEntry(Size, TotalBytes))
        {
            if (IsCancelled) return;

            Begin();

            SetParameter(ResourceLoader.LookupString(49726), Size.ToString());
            SetParameter(ResourceLoader.LookupString(49611), Worker.Title);

            // The separator, source bucket, separator and key are URL-encoded together, and
            // sourceObject.PrefixedLabel is appended without encoding.
            string objectPath = StringUtil.UrlEncode(ResourceLoader.LookupString(49663) + sourceBucket + ResourceLoader.LookupString(49663) + sourceObject.Key) + sourceObject.PrefixedLabel;
            SetHeader(ResourceLoader.LookupString(49584), objectPath);
            SetHeader(ResourceLoader.LookupString(49748), string.Format(ResourceLoader.LookupString(49740), rangeStart, rangeEnd));

            // Sends the PUT with no body and keeps the text of one element of the XML reply in
            // Title, which OnFinished stores as this part's entry.
            Title = XmlLoader.Parse(PutText(null)).DocumentElement[ResourceLoader.LookupString(49701)].InnerText;

            LogSummary(string.Format(ResourceLoader.LookupString(49661), Size, Offset) + sourceBucket + ResourceLoader.LookupString(49663) + sourceObject.Key + ResourceLoader.LookupString(49614) + BucketName + ResourceLoader.LookupString(49663) +
               ObjectKey);
        }
    }

    /// <summary>
    /// Starts the multipart upload
    /// </summary>
    /// <returns>True, if successful</returns>
    private bool InitiateUpload()
    {
        LogSummary(ResourceLoader.LookupString(49333) + BucketName + ResourceLoader.LookupString(49280) + ObjectKey + ResourceLoader.LookupString(49294) + ByteSizeFormatter.FormatBytes(Limit));
        SegmentDownload lp = new SegmentDownload(BucketName, ObjectKey, null, null, TotalBytes, HashValue.Empty, headers)
        {
            Account = Account,
            Info = Info
        };

        if (metadata != null)
        {
            foreach (var k in metadata.Keys)
                lp.SetHeader(k, metadata[k]);
        }

        // On failure the error is copied onto this task; Execute ignores the returned false and
        // throws on the still empty Title.
        if (!WorkerPool.TryExecute(lp))
        {
            ErrorMessage = lp.ErrorMessage;
            ErrorCode = lp.ErrorCode;
            return false;
        }

        Worker.Title = lp.Worker.Title;
        Worker.SetVisibility(lp.LogsStart);

        Synchronized?.Invoke(this, EventArgs.Empty);

        return true;
    }

    /// <summary>
    /// Lists the parts that have been uploaded
    /// </summary>
    /// <returns>Uploaded parts</returns>
    private ItemRecord2[] ListParts()
    {
        LogSummary(ResourceLoader.LookupString(65366) + BucketName + ResourceLoader.LookupString(65313) + ObjectKey + ResourceLoader.LookupString(65327) + Worker.Title + ResourceLoader.LookupString(65299));
        EntryListFetcher lp = new EntryListFetcher(BucketName, ObjectKey, Worker.Title)
        {
            Account = Account
        };

        if (!WorkerPool.TryExecute(lp))
        {
            ErrorMessage = lp.ErrorMessage;
            ErrorCode = lp.ErrorCode;
            // An empty result records no parts, so every task copies its range again.
            return new ItemRecord2[0];
        }
        return lp.Results;
    }

    private void OnFinished(object sender, EventArgs args)
    {
        bool succeeded = false;

        ChannelSync job = (ChannelSync) sender;

        if (!job.IsSuccessful)
        {
            Dropped?.Invoke(this, EventArgs.Empty);
            return;
        }

        lock (this.Worker)
        {
            // Revision 0 means no task has claimed the finish yet; once one has stored its JobId,
            // every other task returns without recording.
            if (Worker.Revision > 0 && JobId != Worker.Revision) return;

            Worker.AddEntry(new ItemRecord2(Size, TotalBytes, job.Title));
            // Returns until every part is recorded; the task whose entry completes Worker claims
            // the finish on the next line.
            if (!Worker.IsComplete) return;
            Worker.Revision = JobId;

            Stage = 1;
            StateBindings.OnMessage(this);

            succeeded = true;
            if (!FetchRemote())
            {
                if (!FetchRemote())
                {
                    if (!FetchRemote())
                        succeeded = false;
                }
            }

            if (!succeeded)
            {
                Stage = 4;
                Dropped?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                Stage = 5;
                IsActive = true;
                StateBindings.OnMessage(this);
            }
        }
    }

    protected bool FetchRemote()
    {
        LogSummary(ResourceLoader.LookupString(62864) + BucketName + ResourceLoader.LookupString(62576) + ObjectKey + ResourceLoader.LookupString(62590) + Worker.Title + ResourceLoader.LookupString(62589));

        // Clears the headers and parameters left over from this task's part request, because the
        // finishing call reuses the same task.
        ResetHeaders();
        QueryParameters.Clear();
        Begin();

        SetParameter(ResourceLoader.LookupString(62587), Worker.Title);

        try
        {
            SendAndRead(Worker.Describe());
        }
        catch (Exception e)
        {
            // Any exception, not only a web error, becomes a false result, so OnFinished can try
            // again.
            ErrorCode = ResourceLoader.LookupString(62560);
            ErrorMessage = string.Format(ResourceLoader.LookupString(62547), BucketName, ObjectKey, e);
            LogError(ErrorMessage);
            return false;
        }

        LogSummary(ResourceLoader.LookupString(62483) + BucketName + ResourceLoader.LookupString(62576) + ObjectKey);
        Connected?.Invoke(this, EventArgs.Empty);

        return true;
    }
}

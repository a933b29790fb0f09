/*
 * Lists every part of one upload by repeating a GET page by page, with each request carrying a
 * marker taken from the previous reply, and keeps all the parts in Results.
 */
using System;
using System.Collections.Generic;
using cylelin.lib;

internal sealed class EntryListFetcher : LocalCopyTask
{
    /// <summary>
    /// Starts empty, so Results is never null even if Execute is cancelled before listing.
    /// </summary>
    private ItemRecord2[] results = new ItemRecord2[0];

    public ItemRecord2[] Results
    {
        get { return results; }
        private set { results = value; }
    }

    protected override string Label()
    {
        return ResourceLoader.LookupString(51452) + Worker.Title;
    }

    /// <summary>
    /// Lists the parts of a multipart upload
    /// </summary>
    /// <param name="bucketName">Bucket name</param>
    /// <param name="objectKey">Object path</param>
    /// <param name="uploadId">Multipart upload ID</param>
    public EntryListFetcher(string bucketName, string objectKey, string uploadId)
    {
        BucketName = bucketName;
        ObjectKey = objectKey;
        Worker.Title = uploadId;
    }

    /// <summary>
    /// Lists the parts of a multipart upload
    /// </summary>
    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        List<ItemRecord2> lstMP = new List<ItemRecord2>();
        SetParameter(ResourceLoader.LookupString(51419), Worker.Title);
        ItemSet mplist = new ItemSet();
        do
        {
            // The first request has no marker, because a new ItemSet has an empty Region; later
            // requests send the Region of the page just read.
            if (!string.IsNullOrEmpty(mplist.Region))
                SetParameter(ResourceLoader.LookupString(51060), mplist.Region);
            else RemoveParameter(ResourceLoader.LookupString(51060));

            mplist = ItemSet.Load(GetText(-1));
            lstMP.AddRange(mplist.Items);
            // Stops once a page is not IsActive or the task is cancelled; the parts read so far
            // are still stored in Results.
            if (!mplist.IsActive || IsCancelled) break;
        } while (true);

        Results = lstMP.ToArray();
        LogSummary(string.Format(ResourceLoader.LookupString(51043), lstMP.Count, Worker.Title));
    }
}

/*
 * Lists a bucket's objects page by page, parsing each reply as ManifestData and gathering its
 * entries into records.
 */
using System;
using System.Collections.Generic;
using cylelin.lib;

internal sealed class PageFetcher : JobBase
{
    private SourceRecord[] records;

    private SourceRecord[] Records
    {
        set { this.records = value; }
    }

    protected override string Label()
    {
        return ResourceLoader.LookupString(63531) + bs_;
    }

    /// <summary>
    /// Lists the objects of the bucket, page by page.
    /// </summary>
    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        List<SourceRecord> lstObjects = new List<SourceRecord>();
        ManifestData objlist = new ManifestData();
        do
        {
            // Both markers come from the previous page; a fresh ManifestData has both empty, so
            // the first request passes both names to j instead.
            if (!string.IsNullOrEmpty(objlist.Checksum))
                SetParameter(ResourceLoader.LookupString(63712), objlist.Checksum);
            else j(ResourceLoader.LookupString(63712));
            if (!string.IsNullOrEmpty(objlist.Path))
                SetParameter(ResourceLoader.LookupString(63695), objlist.Path);
            else j(ResourceLoader.LookupString(63695));

            objlist = ManifestData.Parse(aj(-1));
            lstObjects.AddRange(objlist.Entries);
            // The loop ends once a page is not IsValid or the task is cancelled; the entries
            // gathered by then are still stored.
            if (!objlist.IsValid || IsCancelled) break;
        } while (true);

        Records = lstObjects.ToArray();
        ax(string.Format(ResourceLoader.LookupString(63355), lstObjects.Count, bs_));
    }
}

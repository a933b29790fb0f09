/*
 * Repeatedly asks the server for a manifest and parses each reply with Manifest.FromXml. Every
 * request carries the seed URL and the category, plus the Path and Owner from the previous reply;
 * the first round has no previous reply, so it sends neither. Each round adds unflagged pages to
 * ActiveCount and flagged pages to FinishedCount, then raises PageLoaded. The loop ends at a count
 * limit, at a manifest whose Enabled is false, or when IsStopping becomes true.
 */
using System;
using System.Linq;

sealed class CrawlJob : JobBase
{
    public EventHandler<ManifestEventArgs> PageLoaded;
    private string _SeedUrl;
    private string _Category;
    public long ActiveCount;
    public long MaxActive = long.MaxValue;
    public long FinishedCount;
    public long MaxFinished = long.MaxValue;

    public string SeedUrl { get { return this._SeedUrl; } private set { this._SeedUrl = value; } }
    public string Category { get { return this._Category; } private set { this._Category = value; } }

    protected override string Label()
    {
        return ResourceLoader.LookupString(65858) + BucketName + ResourceLoader.LookupString(65829) + this.SeedUrl + ResourceLoader.LookupString(65994);
    }

    public CrawlJob(string name, string seedUrl, string category)
    {
        BucketName = name;
        this.SeedUrl = seedUrl;
        this.Category = category;
        // A non-empty category gets the seed URL a trailing slash through AppendSlash.
        if (!string.IsNullOrEmpty(this.Category)) this.SeedUrl = StringUtil.AppendSlash(this.SeedUrl);
    }

    public override void Execute()
    {
        this.Begin();
        // A cancelled job returns before the counters are reset or anything is logged.
        if (base.IsCancelled) return;
        int round = 0;
        this.ActiveCount = 0L;
        this.FinishedCount = 0L;
        Manifest manifest = new Manifest();
        do
        {
            // The limits are checked only before a request, so totals can pass them. Example:
            // MaxActive 10, 8 after round one, plus 5 in round two gives 13, and the loop stops
            // before round three. With the default long.MaxValue limits this test never fires.
            if (this.ActiveCount >= this.MaxActive || this.FinishedCount >= this.MaxFinished) break;
            this.LogSummary(string.Format(ResourceLoader.LookupString(65993), BucketName, this.SeedUrl, ++round));
            this.SetSubresource(ResourceLoader.LookupString(65949));
            // A parameter is removed when its value is empty, so a value left over from an earlier
            // round is not sent again.
            if (!string.IsNullOrEmpty(this.SeedUrl)) this.SetParameter(ResourceLoader.LookupString(65922), this.SeedUrl);
            else this.RemoveParameter(ResourceLoader.LookupString(65922));
            if (!string.IsNullOrEmpty(manifest.Path)) this.SetParameter(ResourceLoader.LookupString(65933), manifest.Path);
            else this.RemoveParameter(ResourceLoader.LookupString(65933));
            if (!string.IsNullOrEmpty(manifest.Owner)) this.SetParameter(ResourceLoader.LookupString(65648), manifest.Owner);
            else this.RemoveParameter(ResourceLoader.LookupString(65648));
            if (!string.IsNullOrEmpty(this.Category)) this.SetParameter(ResourceLoader.LookupString(65646), this.Category);
            else this.RemoveParameter(ResourceLoader.LookupString(65646));
            manifest = Manifest.FromXml(this.GetText(null, null));
            this.ActiveCount += manifest.Pages.Count(x => !x.IsFlagged);
            this.FinishedCount += manifest.Pages.Count(x => x.IsFlagged);
            // Copying the delegate to a local first means the null check and the call use the same
            // value, even if a subscriber detaches in between.
            EventHandler<ManifestEventArgs> handler = this.PageLoaded;
            if (handler != null) handler(this, new ManifestEventArgs(manifest));
            // This check comes after the counting and the event, so the last manifest is still
            // counted and delivered.
            if (!manifest.Enabled) break;
        } while (!IsStopping);
        this.LogSummary(string.Format(ResourceLoader.LookupString(65620), this.ActiveCount) + string.Format(ResourceLoader.LookupString(65584), this.FinishedCount, BucketName, this.SeedUrl));
    }
}

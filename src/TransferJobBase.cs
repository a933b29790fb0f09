/*
 * Shared workflow for jobs that copy a remote object from a source bucket and key to a target. An
 * unprepared job only initializes. A prepared job gathers conditions and the source's headers,
 * lets the subclass add headers through CheckStatus, and then sends one copy request or dispatches
 * ranged part copies and blocks until one connects or one fails without retry. The source reply is
 * fetched once into Result, which ValidateEntries also uses to choose how cached entries become
 * headers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

internal abstract class TransferJobBase : LocalCopyTask
{
    private string sourcePath = string.Empty;
    private SessionToken sourceItem = new SessionToken(string.Empty);
    private readonly object syncRoot = new object();
    private HttpResponseData cachedResult;

    protected abstract void CheckStatus();

    public string SourcePath2
    {
        get { return this.sourcePath; }
        private set { this.sourcePath = value; }
    }

    public SessionToken SourceItem
    {
        get { return this.sourceItem; }
        private set { this.sourceItem = value; }
    }

    /// <summary>
    /// With the size above the cache limit and chunked encoding on, anything over 5368709120 bytes
    /// (5 × 1024³) is split. A smaller object on an AmazonProvider account is split only when the
    /// compression setting is on, and on other accounts it is split.
    /// </summary>
    private bool UseSplitTransfer
    {
        get
        {
            if (this.TotalBytes <= AppSettings.Instance.MaxCacheBytes.LongValue)
            {
                return false;
            }

            if (!this.Account.UseChunkedEncoding)
            {
                return false;
            }

            if (this.TotalBytes > 5368709120L)
            {
                return true;
            }

            if (this.Account is AmazonProvider)
            {
                return AppSettings.Instance.UseCompression.Value;
            }

            return this.Account.UseChunkedEncoding;
        }
    }

    protected HttpResponseData Result
    {
        get
        {
            // The lock makes concurrent readers wait for a single fetch and share its reply; if
            // the fetch yields no response the field stays null and the next read fetches again.
            lock (this.syncRoot)
            {
                if (this.cachedResult == null)
                {
                    HttpFetchOperation fetch = new HttpFetchOperation(this.SourcePath2, this.SourceItem, null)
                    {
                        Account = this.Account
                    };
                    fetch.Execute();
                    this.cachedResult = fetch.Response;
                }

                return this.cachedResult;
            }
        }
    }

    public TransferJobBase(string sourcePath, SessionToken sourceItem, string targetBucket, string targetKey)
    {
        this.SourcePath2 = sourcePath;
        this.SourceItem = sourceItem;
        // The byte count behind the split decision and the part sizes comes from the token's
        // Revision.
        this.TotalBytes = sourceItem.Revision;
        this.BucketName = targetBucket;
        this.ObjectKey = targetKey;
        this.SetHeader(ResourceLoader.LookupString(59701), ResourceLoader.LookupString(59665));
    }

    public override void Execute()
    {
        if (this.IsCancelled)
        {
            return;
        }

        this.Begin();

        // When not prepared, the job only initializes and logs, and sends nothing.
        if (!this.IsPrepared)
        {
            this.Initialize();
            this.LogSummary(string.Concat(new string[] { ResourceLoader.LookupString(59899), this.BucketName, ResourceLoader.LookupString(59868), this.ObjectKey, ResourceLoader.LookupString(59866) }));
            return;
        }

        this.ge = true;
        // Conditions and the copied source headers are in place before CheckStatus runs, so the
        // subclass hook sees them.
        this.TryResolve();
        this.ReportEntries();
        this.ShowInfo(this.SourceItem.Key);
        this.CheckStatus();

        if (this.UseSplitTransfer)
        {
            this.ResetCounters();
        }
        else
        {
            this.UpdateRate();
        }
    }

    protected virtual void ReportEntries()
    {
        EnumerableExtensions.ForEach<KeyValuePair<string, string>>(this.Result.Headers, this.CopyHeader);
    }

    /// <summary>
    /// A header of the source's reply goes onto the copy request, except those the request writes
    /// itself (length, date, host and the like).
    /// </summary>
    private void CopyHeader(KeyValuePair<string, string> header)
    {
        // WebHeaderCollection counts Content-Type as restricted, yet it is still copied so the
        // copy keeps the source's content type.
        if (!WebHeaderCollection.IsRestricted(header.Key) || string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
            this.SetHeader(header.Key, header.Value);
    }

    protected override void TryResolve()
    {
        // A failed request leaves Conditions null, so a later call tries again; once set, it is
        // never fetched again.
        if (!this.IsAvailable || this.Conditions != null)
        {
            return;
        }

        ContentRequest request = new ContentRequest(this.SourcePath2, this.SourceItem)
        {
            Account = this.Account
        };

        if (WorkerPool.TryExecute(request))
        {
            this.Conditions = request.Content;
        }
    }

    protected override bool IsAvailable
    {
        get
        {
            return !this.HasHeader(ResourceLoader.LookupString(59782));
        }
    }

    public void UpdateRate()
    {
        // Only the bucket-and-key part is URL-encoded and PrefixedLabel is appended as is; the
        // request then goes out with a null body.
        string copySource = string.Concat(StringUtil.UrlEncode(string.Concat(ResourceLoader.LookupString(59394), this.SourcePath2, ResourceLoader.LookupString(59394), this.SourceItem.Key)), this.SourceItem.PrefixedLabel);
        this.SetHeader(ResourceLoader.LookupString(59392), copySource);
        this.PutText(null);
    }

    public void ResetCounters()
    {
        long chunkSize = BackgroundJobs.ComputeChunkSize(this.TotalBytes);
        // The part count is the ceiling of size over chunk size: 250 bytes in 100-byte chunks give
        // 2 full parts plus 50 bytes left over, so 3 parts.
        long chunkCount = this.TotalBytes / chunkSize;
        if (this.TotalBytes % chunkSize > 0L)
        {
            chunkCount++;
        }

        List<ChannelSync> chunks = new List<ChannelSync>();
        AutoResetEvent done = new AutoResetEvent(false);
        bool succeeded = false;
        SettingPair[] blocks = this.GetBlocks();

        // By the time parts run, each part's Worker is the shared session, so this copies the
        // session's title onto this job's worker.
        EventHandler onSynchronized = (sender, e) => this.Worker.Title = (sender as ChannelSync).Worker.Title;
        // The first part to connect marks success and releases the wait.
        EventHandler onConnected = (sender, e) =>
        {
            succeeded = true;
            done.Set();
        };
        // A dropped part releases the wait only if it will not be retried, and succeeded stays
        // false unless another part already connected.
        EventHandler onCancelled = (sender, e) =>
        {
            if (!(sender as LocalCopyTask).WillRetry)
            {
                done.Set();
            }
        };

        for (int index = 1; index <= chunkCount; index++)
        {
            long start = (index - 1) * chunkSize;
            // Ranges are inclusive: with 250 bytes in 100-byte chunks, part 3 starts at 200, has
            // size 250 - 200 = 50 and ends at 249.
            long size = index == chunkCount ? this.TotalBytes - (index - 1) * chunkSize : chunkSize;

            // Acquired once per part, before it is created, on the Counter that every part shares.
            this.Counter.Acquire();
            ChannelSync chunk = new ChannelSync(this.SourcePath2, this.SourceItem, start, start + size - 1L, index, chunkCount, this.BucketName, this.ObjectKey, this.QueryParameters, blocks)
            {
                Conditions = this.Conditions,
                Account = this.Account,
                Counter = this.Counter
            };
            chunk.Synchronized = onSynchronized;
            chunk.Connected = onConnected;
            chunk.Dropped += onCancelled;
            chunks.Add(chunk);
        }

        SyncSession session = new SyncSession(chunks.ToArray(), this.TotalBytes)
        {
            Title = this.Worker.Title
        };
        // All workers are reassigned to the session before any part is dispatched.
        chunks.ForEach(item => item.Worker = session);
        chunks.ForEach(item => StateBindings.FirstState.Dispatch(item));

        // Waits without a timeout until a connect or a drop that will not be retried.
        done.WaitOne();

        if (!succeeded)
        {
            throw new Exception(ResourceLoader.LookupString(59590));
        }
    }

    public SettingPair[] GetBlocks()
    {
        RemoteSettingsFetch fetch = new RemoteSettingsFetch(this.SourcePath2, this.SourceItem)
        {
            Account = this.Account
        };

        if (!WorkerPool.TryExecute(fetch))
        {
            // A failed fetch gives an empty set rather than an error, so the copy goes ahead
            // without these pairs.
            return new SettingPair[0];
        }

        return fetch.FetchedPairs;
    }

    protected CacheItem[] SourceEntries
    {
        get
        {
            return CacheFile.Query(3, this.SourcePath2, this.SourceItem.Key).ToArray();
        }
    }

    protected BinaryValue[] FileEntries
    {
        get
        {
            return this.SourceEntries.OfType<BinaryValue>().ToArray();
        }
    }

    protected override void ValidateEntries()
    {
        // A MaxAge of 0 reports no primary, 1 sets region-dependent headers and 2 copies a
        // matching cached checksum; any other value adds nothing here.
        switch (this.Result.MaxAge)
        {
            case 0:
                this.ReportNoPrimary();
                break;
            case 1:
                this.FetchRemote();
                break;
            case 2:
                this.CopyLocal();
                break;
        }

        if (base.AllEntries.Any())
        {
            base.ValidateEntries();
        }
    }

    protected void FetchRemote()
    {
        this.WriteHeader();

        string sourceLocation = RegionCache.Instance.Lookup(this.Account, this.SourcePath2);
        string targetLocation = RegionCache.Instance.Lookup(this.Account, this.BucketName);

        // The locations are compared as strings. Only when both buckets give the same value are
        // the fixed header, the content type and the cacheable flag (lowercase "true" or "false")
        // added.
        if (sourceLocation == targetLocation)
        {
            this.SetHeader(ResourceLoader.LookupString(59275), ResourceLoader.LookupString(58933));
            this.SetHeader(ResourceLoader.LookupString(58941), this.Result.ContentType);
            this.SetHeader(ResourceLoader.LookupString(58881), this.Result.IsCacheable.ToString().ToLower());
        }
    }

    protected void CopyLocal()
    {
        this.WriteHeader();

        // The first cached file entry whose checksum equals the source ETag is used; with no
        // match, only what WriteHeader wrote remains.
        BinaryValue match = this.FileEntries.FirstOrDefault(entry => entry.Checksum == this.Result.ETag);

        if (match != null)
        {
            this.SetHeader(ResourceLoader.LookupString(59069), ResourceLoader.LookupString(58726));
            this.SetHeader(ResourceLoader.LookupString(58763), match.Base64);
            this.SetHeader(ResourceLoader.LookupString(58823), match.Checksum);
            this.SetHeader(ResourceLoader.LookupString(58657), ResourceLoader.LookupString(58726));
            this.SetHeader(ResourceLoader.LookupString(58865), match.Base64);
            this.SetHeader(ResourceLoader.LookupString(73507), match.Checksum);
        }
    }
}

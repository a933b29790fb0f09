/*
 * Checks whether an object exists under a bucket and key, optionally compared with an expected
 * cached entry, by running one fetch and recording the outcome in public fields that callers read
 * after Execute.
 */
using System;

internal sealed class ItemVerifier : JobBase
{
    private readonly BinaryValue expected;
    public bool Succeeded;
    public HttpResponseData Result;

    protected override string Label()
    {
        return ResourceLoader.LookupString(64965) + this.ObjectKey;
    }

    public ItemVerifier(string bucket, string key, BinaryValue expected = null)
    {
        this.BucketName = bucket;
        this.ObjectKey = key;
        this.expected = expected;
    }

    public override void Execute()
    {
        // A cancelled job returns here with Succeeded still at its default of false.
        if (this.IsCancelled)
        {
            return;
        }

        HttpFetchOperation fetch = new HttpFetchOperation(this.BucketName, new SessionToken(this.ObjectKey), this.expected)
        {
            Account = this.Account
        };

        // A failed fetch is tolerated only for the one error code compared here, and then falls
        // through with whatever length the fetch reports; any other failure throws with the
        // fetch's message, or an empty one.
        if (!WorkerPool.TryExecute(fetch))
        {
            if (ResourceLoader.LookupString(64971) != fetch.ErrorCode)
            {
                throw new Exception(fetch.ErrorMessage ?? "");
            }
        }

        this.Result = fetch.Response;
        // A negative length (TotalBytes) from the fetch means no object was found.
        this.Succeeded = fetch.TotalBytes >= 0L;
        this.LogSummary(ResourceLoader.LookupString(64944) + this.ObjectKey + ResourceLoader.LookupString(64954) + (this.Succeeded ? ResourceLoader.LookupString(63758) : ResourceLoader.LookupString(64952)));
    }
}

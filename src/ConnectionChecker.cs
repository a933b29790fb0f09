/*
 * Sends a DELETE for the upload id held in Worker.Title and treats one particular server error
 * code as success.
 */
using cylelin.lib;

internal class ConnectionChecker : LocalCopyTask
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(51168) + BucketName + ResourceLoader.LookupString(51126) + ObjectKey + ResourceLoader.LookupString(51124) + Worker.Title + ResourceLoader.LookupString(51123);
    }

    /// <summary>
    /// Aborts multipart upload
    /// </summary>
    /// <param name="bucketName">Bucket name</param>
    /// <param name="objectKey">mp-object-path</param>
    /// <param name="uploadId">multipart upload id</param>
    public ConnectionChecker(string bucketName, string objectKey, string uploadId)
    {
        BucketName = bucketName;
        ObjectKey = objectKey;
        // The upload id goes into Worker.Title, which Execute sends as a query parameter and Label
        // shows.
        Worker.Title = uploadId;
    }

    /// <summary>
    /// Aborts multipart upload
    /// </summary>
    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();
        SetParameter(ResourceLoader.LookupString(51102), Worker.Title);
        try
        {
            DeleteText();
        }
        catch (System.Net.WebException e)
        {
            ReadError(e);
            // Only the one error code taken from the resource table is swallowed, and the summary
            // is still logged after it; any other web error, or any other exception, propagates.
            if (ResourceLoader.LookupString(64875) != ErrorCode) throw;
        }

        LogSummary(ResourceLoader.LookupString(64860) + BucketName + ResourceLoader.LookupString(64802) + ObjectKey);
    }
}

/// <summary>
/// The runner of WorkerPool: one job, with the retries its failed replies allow.
/// </summary>
internal sealed partial class WorkerPool
{
    /// <summary>
    /// Runs the job; a failed reply is read by HandleWebException and the job runs again until
    /// it succeeds, is marked failed, is cancelled or has used its MaxRetries retries. Returns true when
    /// the job ended without an error.
    /// </summary>
    private static bool RunWithRetries(JobBase a)
    {
        for (a.RetryCount = 0u; ; a.RetryCount++)
        {
            if (a.IsCancelled)
                return false;
            try
            {
                a.Execute();
                return !a.IsFailed;
            }
            catch (System.Net.WebException ex)
            {
                WorkerPool.HandleWebException(a, ex);
                if (a.IsFailed || a.IsStopping)
                    return false;
                if (a.RetryCount >= a.MaxRetries)
                {
                    a.MarkFailed(a.ErrorCode);
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                a.ErrorMessage = ex.Message;
                WorkerPool.ExtractErrorCode(a);
                a.MarkFailed(a.ErrorCode);
                return false;
            }
        }
    }
}

/// <summary>
/// The runner of WorkerPool: one job, with the retries its failed replies allow.
/// </summary>
internal sealed partial class WorkerPool
{
    /// <summary>
    /// Runs the job; a failed reply is read by HandleWebException and the job runs again until
    /// it succeeds, is marked failed, is cancelled or has used its gt retries. Returns true when
    /// the job ended without an error.
    /// </summary>
    private static bool e(JobBase a)
    {
        for (a.gu = 0u; ; a.gu++)
        {
            if (a.IsCancelled)
                return false;
            try
            {
                a.Execute();
                return !a.bm_;
            }
            catch (System.Net.WebException ex)
            {
                WorkerPool.HandleWebException(a, ex);
                if (a.bm_ || a.bk_)
                    return false;
                if (a.gu >= a.gt)
                {
                    a.az(a.hb);
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                a.ErrorMessage = ex.Message;
                WorkerPool.ExtractErrorCode(a);
                a.az(a.hb);
                return false;
            }
        }
    }
}

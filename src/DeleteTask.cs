internal sealed class DeleteTask : JobBase
{
    protected override string Label() {
        return ResourceLoader.LookupString(42133) + bs_;
    }

    /// <summary>
    /// The bucket name is set before g so the job is built for that bucket.
    /// </summary>
    public DeleteTask(string bucketName)
    {
        this.bs_ = bucketName;
        this.g(ResourceLoader.LookupString(41762));
    }

    /// <summary>
    /// Skipped when bd_ is set; the server delete runs first, so a failing call leaves the cached
    /// entry in place.
    /// </summary>
    public override void Execute()
    {
        if (IsCancelled)
        {
            return;
        }

        aw();
        ak(null);
        hn.b.g(ha, bs_);
        ax(ResourceLoader.LookupString(41758) + bs_);
    }
}

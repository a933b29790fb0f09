/*
 * Runs the shared copy and then confirms the target object exists, compared with the source's
 * first cached file entry if there is one. Only after that check succeeds does it run ItemCommand
 * on the source; a failed check throws.
 */
using System;
using System.Linq;

internal sealed class ValidatedCopyJob : TransferJobBase
{
    protected override string Label()
    {
        return ResourceLoader.LookupString(77377) + this.SourcePath2 + ResourceLoader.LookupString(75854) + this.SourceItem.Key + ResourceLoader.LookupString(75799) + this.BucketName + ResourceLoader.LookupString(75854) + this.ObjectKey;
    }

    public ValidatedCopyJob(string sourcePath, SessionToken sourceItem, string targetBucket, string targetKey) : base(sourcePath, sourceItem, targetBucket, targetKey)
    {
    }

    public override void Execute()
    {
        // The base may return early or be cancelled; IsStopping and IsFailed stop verification in those
        // cases.
        base.Execute();

        if (this.IsStopping || this.IsFailed)
        {
            return;
        }

        this.VerifyTarget();
        this.LogSummary(ResourceLoader.LookupString(76016) + this.SourcePath2 + ResourceLoader.LookupString(75978) + this.SourceItem.Key + ResourceLoader.LookupString(75957) + this.BucketName + ResourceLoader.LookupString(75978) + this.ObjectKey);
    }

    /// <summary>
    /// Adds no headers of its own to the copy request.
    /// </summary>
    protected override void CheckStatus()
    {
    }

    private void VerifyTarget()
    {
        // This is null when the source has no cached file entries, and the verifier then runs
        // without an expected value.
        BinaryValue expected = this.FileEntries.FirstOrDefault();

        ItemVerifier verifier = new ItemVerifier(this.BucketName, this.ObjectKey, expected)
        {
            Account = this.Account
        };
        verifier.Execute();

        if (!verifier.Succeeded)
        {
            throw new Exception(ResourceLoader.LookupString(75966));
        }

        // Reached only after the target was confirmed.
        new ItemCommand(this.SourcePath2, this.SourceItem)
        {
            Account = this.Account
        }.Execute();
    }
}

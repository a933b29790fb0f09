using System.Net.Mail;

internal sealed partial class DelayedStep
{
    public DelayedStep(string bucketName, string objectKey, string uploadId, string sourceName, MailAddress endpoint, int delay) : base(bucketName, objectKey, uploadId)
    {
        this.SourceName = sourceName;
        this.Endpoint = endpoint;
        this.delay = delay;
    }

    public readonly string SourceName;

    public readonly MailAddress Endpoint;

    private readonly int delay;
}

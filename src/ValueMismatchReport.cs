/*
 * Sends a request whose body is assembled from fixed text, the operation's name and, for targets
 * not marked private, the numeric code. The job's label combines the operation, key and code.
 */
using System.Text;

internal sealed class ValueMismatchReport : JobBase
{
    private readonly int code;
    private readonly SessionToken target;
    private readonly int operation;

    protected override string Label()
    {
        // The operation field indexes OperationNames.Labels, so it must lie within that array's
        // range.
        return string.Concat(ResourceLoader.LookupString(64735), OperationNames.Labels[this.operation].ToLower(), ResourceLoader.LookupString(64677), string.Format(ResourceLoader.LookupString(64675), this.bs_, this.ObjectKey, this.code));
    }

    private string RequestBody
    {
        get
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(ResourceLoader.LookupString(64650));
            // A Private target leaves out the code fragment entirely.
            stringBuilder.Append((AccessLevel.Private == this.target.Kind) ? "" : string.Format(ResourceLoader.LookupString(64379), this.code));
            stringBuilder.Append(ResourceLoader.LookupString(64360));
            stringBuilder.AppendFormat(ResourceLoader.LookupString(64323), OperationNames.Labels[this.operation]);
            stringBuilder.Append(ResourceLoader.LookupString(64304));
            stringBuilder.Append(ResourceLoader.LookupString(64502));
            return stringBuilder.ToString();
        }
    }

    public override void Execute()
    {
        if (base.IsCancelled)
        {
            return;
        }

        this.aw();
        // The body is rebuilt from the property on each call.
        this.SendAndRead(this.RequestBody, null);
        this.ax(string.Concat(new string[] { OperationNames.Labels[this.operation], ResourceLoader.LookupString(63703), this.bs_, ResourceLoader.LookupString(60901), this.ObjectKey }));
    }
}

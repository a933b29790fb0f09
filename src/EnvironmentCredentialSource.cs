/*
 * Reads AWS credentials and region from process environment variables, logging warnings rather
 * than failing when a key is missing. Each load sets a three-second expiration, and NeedsRefresh
 * reports true once that time has passed.
 */
using cylelin.lib;
using System;
using System.Collections.Generic;

internal sealed class EnvironmentCredentialSource : RefreshableCredentials
{
    public override AccountType AccountKind
    {
        get
        {
            return AccountType.EnvironmentVariables;
        }
    }

    protected override bool NeedsRefresh
    {
        get
        {
            return DateTime.Now > this.expiration;
        }
    }

    public override void Load()
    {
        this.accessKey = Environment.GetEnvironmentVariable("AWS_ACCESS_KEY_ID");
        this.secretKey = Environment.GetEnvironmentVariable("AWS_SECRET_ACCESS_KEY");
        if (string.IsNullOrEmpty(this.accessKey))
        {
            LogWriter.LogWarning("Could not fetch the AWS_ACCESS_KEY_ID environment variable");
        }
        if (string.IsNullOrEmpty(this.secretKey))
        {
            LogWriter.LogWarning("Could not fetch the AWS_SECRET_ACCESS_KEY environment variable");
        }
        this.Region = Environment.GetEnvironmentVariable("AWS_REGION");
        // Example: after a load at time t, the first NeedsRefresh check later than t plus three
        // seconds triggers a reload; an unset AWS_REGION leaves Region null.
        this.expiration = DateTime.Now.AddSeconds(3.0);
    }

    protected override string Serialize()
    {
        return string.Empty;
    }

    protected override void Deserialize(string data)
    {
    }

    protected override void FillDictionary(Dictionary<string, object> values, bool full)
    {
    }
}

/*
 * Base for requests sent to a fixed service path, addressed by the account's default scheme joined
 * to a fixed string and the account's signing name.
 */
using System;

internal abstract class ServiceRequest : WebRequestSender
{
    public ServiceRequest(string path) : base(path, ResourceLoader.LookupString(60605))
    {
    }

    protected override string RequestPath
    {
        get
        {
            return ResourceLoader.LookupString(60590);
        }
    }

    protected override Uri BaseUri
    {
        get
        {
            return new Uri(this.Account.DefaultScheme + ResourceLoader.LookupString(60586) + this.Account.SigningName);
        }
    }
}

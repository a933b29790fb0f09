/*
 * Signs and sends requests to a service endpoint. The constructor stores the target bucket and key
 * as parameters. SendRequest sets the date, the signed headers and an optional session token,
 * computes a signature that includes RequestPath, and builds the request on the subclass's
 * BaseUri.
 */
using System;
using System.Net;

internal abstract class WebRequestSender : JobBase
{
    protected abstract string RequestPath { get; }
    protected abstract Uri BaseUri { get; }

    protected WebRequestSender(string targetBucket, string targetKey)
    {
        this.SetParameter(ResourceLoader.LookupString(60839), targetBucket);
        this.SetParameter(ResourceLoader.LookupString(60823), targetKey);
    }

    protected override HttpWebRequest SendRequest(string objectKey, string listMarker, int? maxListSize = default, string prefix = null)
    {
        // Any signature from an earlier send is cleared first, because the new one is set under
        // the same header.
        this.RemoveHeader(ResourceLoader.LookupString(60831));

        // One offset-adjusted timestamp feeds both the date header and the signature.
        DateTime d = ClockSync.ApplyOffset(DateTime.Now);
        this.SetHeader(ResourceLoader.LookupString(60801), ClockSync.ToLocalUtcString(d));
        this.SetSignedHeader(ResourceLoader.LookupString(60425), EnumerableExtensions.HostAndPort(this.BaseUri));
        this.SetSignedHeader(ResourceLoader.LookupString(60532), UiText.HelpUrl);
        this.SetSignedHeader(ResourceLoader.LookupString(60539), JobBase.EmptyPayloadHash);

        if (!string.IsNullOrEmpty(this.Account.SessionToken))
        {
            this.SetHeader(ResourceLoader.LookupString(60658), this.Account.SessionToken);
        }

        this.SetHeader(ResourceLoader.LookupString(60831), RequestSigner2.BuildSignature(this.Account, this.Account.PrimaryEndpoint.BucketName, this.RequestPath, objectKey, null, this.QueryParameters, d, this.SignedHeaders, JobBase.EmptyPayloadHash));

        // These two signed headers are removed after signing and before the request is built.
        this.RemoveHeader(ResourceLoader.LookupString(60425));
        this.RemoveHeader(ResourceLoader.LookupString(60532));
        return this.CreateRequest(this.BaseUri, objectKey, true);
    }
}

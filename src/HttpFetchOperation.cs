using System;
using System.Linq;
using System.Net;
using System.Xml.Serialization;

internal sealed class HttpFetchOperation : ProgressCopier
{
	public HttpResponseData Response
	{
		get
		{
			return this.response;
		}
		private set
		{
			this.response = value;
		}
	}

	protected override string Label()
	{
		return ResourceLoader.LookupString(49710) + this.BucketName + ResourceLoader.LookupString(49883) + this.ObjectKey;
	}

	public HttpFetchOperation(string bucket, SessionToken bucketRegion, BinaryValue endPoint = null)
	{
		this.response = new HttpResponseData();
		this.BucketName = bucket;
		this.ObjectKey = ((bucketRegion != null) ? bucketRegion.Key : null);
		base.VersionId = ((bucketRegion != null) ? bucketRegion.Label : null);
		this.fallbackEndpoint = endPoint;
	}

	/// <summary>
	/// The first failure is rethrown unless this.ErrorCode holds one specific value. In that case the
	/// fallback endpoint, if given, is tried once, and a final attempt runs after WriteHeader.
	/// </summary>
	public override void Execute()
	{
		if (base.IsCancelled)
		{
			return;
		}
		this.Begin();
		if (this.TertiaryEntries.Any<BinaryValue>())
		{
			this.ReportTertiary(this.TertiaryEntries.First<BinaryValue>());
		}
		if (this.Account.IsSecure)
		{
			this.SetHeader(ResourceLoader.LookupString(49881), ResourceLoader.LookupString(49845));
		}
		try
		{
			this.Response = this.FetchResponse();
		}
		catch (WebException ex)
		{
			this.ReadError(ex);
			if (ResourceLoader.LookupString(49853) != this.ErrorCode)
			{
				throw;
			}
			if (null != this.fallbackEndpoint)
			{
				this.LogWarning(ResourceLoader.LookupString(49824) + this.BucketName + ResourceLoader.LookupString(49800) + this.ObjectKey);
				this.ReportTertiary(this.fallbackEndpoint);
				try
				{
					// ErrorCode is cleared so the retry's own error state decides what happens next, not
					// the value left by the first failure.
					this.ErrorCode = string.Empty;
					this.Response = this.FetchResponse();
				}
				catch (WebException retryEx)
				{
					this.ReadError(retryEx);
					if (ResourceLoader.LookupString(49853) != this.ErrorCode)
					{
						throw;
					}
				}
			}
			// Reached with ErrorCode still matching when there was no fallback or the fallback failed the
			// same way. A failure of this third fetch propagates.
			if (ResourceLoader.LookupString(49853) == this.ErrorCode)
			{
				this.WriteHeader();
				this.Response = this.FetchResponse();
			}
		}
		// Copied after every successful path. When the header gave no length it is -1.
		this.TotalBytes = this.Response.ContentLength;
		this.LogSummary(ResourceLoader.LookupString(49260) + this.BucketName + ResourceLoader.LookupString(49800) + this.ObjectKey);
	}

	private HttpResponseData FetchResponse()
	{
		// The response is disposed even if header parsing throws, so the connection is always
		// released.
		HttpWebResponse httpWebResponse = this.GetResponse(this.SendRequest(ResourceLoader.LookupString(49211), null, null, null));
		HttpResponseData result;
		try
		{
			result = HttpResponseData.FromResponse(httpWebResponse);
		}
		finally
		{
			if (httpWebResponse != null)
			{
				((IDisposable)httpWebResponse).Dispose();
			}
		}
		return result;
	}

	private HttpResponseData response;

	private readonly BinaryValue fallbackEndpoint;
}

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
		return ResourceLoader.LookupString(49710) + this.bs_ + ResourceLoader.LookupString(49883) + this.ObjectKey;
	}

	public HttpFetchOperation(string bucket, SessionToken bucketRegion, BinaryValue endPoint = null)
	{
		this.response = new HttpResponseData();
		this.bs_ = bucket;
		this.ObjectKey = ((bucketRegion != null) ? bucketRegion.Key : null);
		base.bu_ = ((bucketRegion != null) ? bucketRegion.Label : null);
		this.fallbackEndpoint = endPoint;
	}

	/// <summary>
	/// The first failure is rethrown unless this.hb holds one specific value. In that case the
	/// fallback endpoint, if given, is tried once, and a final attempt runs after WriteHeader.
	/// </summary>
	public override void Execute()
	{
		if (base.IsCancelled)
		{
			return;
		}
		this.aw();
		if (this.TertiaryEntries.Any<BinaryValue>())
		{
			this.ReportTertiary(this.TertiaryEntries.First<BinaryValue>());
		}
		if (this.ha.IsSecure)
		{
			this.SetHeader(ResourceLoader.LookupString(49881), ResourceLoader.LookupString(49845));
		}
		try
		{
			this.Response = this.FetchResponse();
		}
		catch (WebException ex)
		{
			this.an(ex);
			if (ResourceLoader.LookupString(49853) != this.hb)
			{
				throw;
			}
			if (null != this.fallbackEndpoint)
			{
				this.au(ResourceLoader.LookupString(49824) + this.bs_ + ResourceLoader.LookupString(49800) + this.ObjectKey);
				this.ReportTertiary(this.fallbackEndpoint);
				try
				{
					// hb is cleared so the retry's own error state decides what happens next, not
					// the value left by the first failure.
					this.hb = string.Empty;
					this.Response = this.FetchResponse();
				}
				catch (WebException retryEx)
				{
					this.an(retryEx);
					if (ResourceLoader.LookupString(49853) != this.hb)
					{
						throw;
					}
				}
			}
			// Reached with hb still matching when there was no fallback or the fallback failed the
			// same way. A failure of this third fetch propagates.
			if (ResourceLoader.LookupString(49853) == this.hb)
			{
				this.WriteHeader();
				this.Response = this.FetchResponse();
			}
		}
		// Copied after every successful path. When the header gave no length it is -1.
		this.hg = this.Response.ContentLength;
		this.ax(ResourceLoader.LookupString(49260) + this.bs_ + ResourceLoader.LookupString(49800) + this.ObjectKey);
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

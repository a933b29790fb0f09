/// <summary>
/// Sends the current release info to the service and records whether a newer version is reported.
/// </summary>
internal sealed class UpdateCheckTask : FileTask
{
    public ReleaseInfo RemoteInfo = new ReleaseInfo();


    protected override string Label()
    {
        // While IsSuccessful is true, the label is empty.
        if(IsSuccessful == false)
        {
            return ResourceLoader.LookupString(73694);
        }
        else
        {
            return string.Empty;
        }
    }

    public ReleaseInfo CurrentInfo
    {
        get
        {
            return new ReleaseInfo
            {
                cjf = DebugFlags.BuildTexts.i,
                cjg = DebugFlags.BuildTexts.f,
                Version = System.Version.Parse(ResourceLoader.LookupString(73563))
            };
        }
    }

    public bool IsUpdateAvailable
    {
        get
        {
            // Compares the remote version against a fixed local version string. With no reply yet,
            // the remote version comes from a default ReleaseInfo.
            return RemoteInfo.Version > System.Version.Parse(ResourceLoader.LookupString(73687));
        }
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
			System.Net.WebRequest request = System.Net.WebRequest.Create(global::RequestUrls.RootUrls.RootPath);
			request.Method = ResourceLoader.LookupString(73648);
			ProxyOptions.ConfigureRequest((System.Net.HttpWebRequest)request, null, true);
			// The current info is serialised and sent as UTF-8.
			byte[] body = System.Text.Encoding.UTF8.GetBytes(CurrentInfo.ToJson(ReleaseInfo.JsonLayout.b));
			request.ContentLength = body.Length;
			System.IO.Stream requestStream = request.GetRequestStream();
			try
			{
				requestStream.Write(body, 0, body.Length);
			}
			finally
			{
				if(requestStream != null)
				{
					requestStream.Dispose();
				}
			}
			System.Net.WebResponse response = request.GetResponse();
			try
			{
				RemoteInfo = ReleaseInfo.FromJson(response.GetResponseStream());
			}
			finally
			{
				if(response != null)
				{
					response.Dispose();
				}
			}
			// If the reply is flagged as unsuccessful, its message is logged and then thrown.
			if(RemoteInfo.Succeeded == false)
			{
				LogSummary(RemoteInfo.Message);
				throw new System.Exception(RemoteInfo.Message);
			}
			if(IsUpdateAvailable)
			{
				LogSummary(string.Format(ResourceLoader.LookupString(73661), ResourceLoader.LookupString(73619), RemoteInfo.Version));
			}
		}
	}
}

/// <summary>
/// Posts the payload bytes to the base request address and reads the reply to the end.
/// </summary>
internal sealed class UploadTask : FileTask
{

    protected override string Label()
    {
        return ResourceLoader.LookupString(57485);
    }

    public override void Execute()
    {
		if(IsCancelled == false)
		{
			Begin();
			System.Net.WebRequest request = System.Net.WebRequest.Create(global::RequestUrls.BasePath);
			request.Method = ResourceLoader.LookupString(73566);
			try
			{
				// Any failure while applying proxy settings is swallowed, so the request goes out
				// with default settings.
				ProxyOptions.ConfigureRequest((System.Net.HttpWebRequest)request, null, true);
			}
 			catch{}
			// The length must be set before the request stream is opened.
			request.ContentLength = payload.Length;
			System.IO.Stream requestStream = request.GetRequestStream();
			try
			{
				requestStream.Write(payload, 0, payload.Length);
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
				System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
				try
				{
					// The body is read and discarded; only success of the request matters.
					reader.ReadToEnd();
				}
				finally
				{
					if(reader != null)
					{
						reader.Dispose();
					}
				}
			}
			finally
			{
				if(response != null)
				{
					response.Dispose();
				}
			}
		}
	}
    private readonly byte[] payload;
}

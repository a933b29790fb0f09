/*
 * Turns a ServerConfig into an IWebProxy. Off gives none, System gives the default proxy with the
 * current user's network credentials, and Manual gives a WebProxy built from the config. A missing
 * system proxy or an unhandled mode logs a warning and returns null.
 */
using System;
using System.Net;

internal static class ProxyFactory
{
	public static IWebProxy CreateProxy(ServerConfig config)
	{
		ProxyMode2 proxyMode = config.Mode;
		switch (proxyMode)
		{
		case ProxyMode2.Off:
			return null;
		case ProxyMode2.System:
		{
			IWebProxy defaultWebProxy = WebRequest.DefaultWebProxy;
			if (defaultWebProxy != null)
			{
				defaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
				return defaultWebProxy;
			}
			LogWriter.LogWarning(ResourceLoader.LookupString(37314));
			return null;
		}
		case ProxyMode2.Manual:
		{
			if (string.IsNullOrEmpty(config.Endpoint))
			{
				return null;
			}
			string text = config.Endpoint;
			Uri uri;
			// For an absolute http or https URL only the host is kept, so any path or port in it
			// is dropped and config.Port is used instead.
			if (Uri.TryCreate(text, UriKind.Absolute, out uri))
			{
				if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
				{
					text = uri.Host;
				}
			}
			WebProxy webProxy = new WebProxy(text, config.Port);
			if (config.Enabled && !string.IsNullOrEmpty(config.Host))
			{
				// The credential is built from Host, Domain and Description in that argument
				// order.
				webProxy.Credentials = new NetworkCredential(config.Host, config.Domain, config.Description);
			}
			return webProxy;
		}
		}
		LogWriter.LogWarning(ResourceLoader.LookupString(36983));
		return null;
	}
}

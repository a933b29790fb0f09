/*
 * Turns an HTTP response into typed cache and content metadata. FromResponse copies the header
 * collection into a dictionary once, then each Parse helper looks up its own header
 * case-insensitively in that dictionary and converts it. Every property has a default kept in the
 * field initializers, such as MinValue dates, empty strings and -1, and a caller sees that default
 * when a header is absent or, for some, unparsable. Setters are private, so apart from the public
 * ContentLength field, values come only from FromResponse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Serialization;

internal sealed class HttpResponseData
{
	public Dictionary<string, string> Headers
	{
		get
		{
			return this.headers;
		}
		private set
		{
			this.headers = value;
		}
	}

	public HashValue CachePolicy
	{
		get
		{
			return this.cachePolicy;
		}
		private set
		{
			this.cachePolicy = value;
		}
	}

	public FlagState CacheControl
	{
		get
		{
			return this.cacheControl;
		}
		private set
		{
			this.cacheControl = value;
		}
	}

	public DateTime Expires
	{
		get
		{
			return this.expires;
		}
		private set
		{
			this.expires = value;
		}
	}

	public DateTime LastModified
	{
		get
		{
			return this.lastModified;
		}
		private set
		{
			this.lastModified = value;
		}
	}

	public AccessLevel ContentEncoding
	{
		get
		{
			return this.contentEncoding;
		}
		private set
		{
			this.contentEncoding = value;
		}
	}

	public ResponseCacheInfo ContentInfo
	{
		get
		{
			return this.contentInfo;
		}
		private set
		{
			this.contentInfo = value;
		}
	}

	public string ETag
	{
		get
		{
			return this.eTag;
		}
		private set
		{
			this.eTag = value;
		}
	}

	public string ContentType
	{
		get
		{
			return this.contentType;
		}
		private set
		{
			this.contentType = value;
		}
	}

	public bool IsCacheable
	{
		get
		{
			return this.isCacheable;
		}
		private set
		{
			this.isCacheable = value;
		}
	}

	public int MaxAge
	{
		get
		{
			return this.maxAge;
		}
		private set
		{
			this.maxAge = value;
		}
	}

	public static HttpResponseData FromResponse(HttpWebResponse httpWebResponse)
	{
		// Headers are read once and the same dictionary is handed to every parser below, so all
		// properties reflect one snapshot of the response.
		Dictionary<string, string> headers = HttpResponseData.ReadHeaders(httpWebResponse.Headers);
		return new HttpResponseData
		{
			ContentLength = httpWebResponse.ContentLength,
			Headers = headers,
			CachePolicy = RecordParser.CreateRecord(headers),
			CacheControl = HttpResponseData.ParseCacheControl(headers),
			Expires = HttpResponseData.ParseExpires(headers),
			LastModified = HttpResponseData.ParseLastModified(headers),
			ContentEncoding = HttpResponseData.ParseContentEncoding(headers),
			ContentInfo = ResponseCacheInfo.FromDictionary(headers),
			ETag = HttpResponseData.ParseETag(headers),
			ContentType = HttpResponseData.ParseContentType(headers),
			IsCacheable = HttpResponseData.ParseCacheable(headers),
			MaxAge = HttpResponseData.ParseMaxAge(headers)
		};
	}

	private static Dictionary<string, string> ReadHeaders(WebHeaderCollection collection)
	{
		// The dictionary uses the default case-sensitive comparer, which is why every lookup goes
		// through the IgnoreCase extension methods instead of the indexer.
		return collection.AllKeys.ToDictionary((string key) => key, (string key) => collection[key]);
	}

	private static FlagState ParseCacheControl(Dictionary<string, string> header)
	{
		// The first header takes precedence: when it exists, the second one is never consulted,
		// even if FlagState.Parse yields an empty state.
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(62332)))
		{
			return FlagState.Parse(DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(62332)));
		}
		// Only an exact, case-sensitive match of the second header's value produces the state with
		// isFirst set and level 1; any other value gives the default FlagState.
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(62214)) && ResourceLoader.LookupString(62455) == DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(62214)))
		{
			return new FlagState
			{
				isFirst = true,
				level = 1
			};
		}
		return new FlagState();
	}

	private static DateTime ParseExpires(Dictionary<string, string> header)
	{
		// The first header wins and is parsed without a try block, so a malformed value there
		// propagates out of FromResponse, unlike the second header below.
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(62448)))
		{
			return ClockSync.ParseExactLocal(DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(62448)));
		}
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(62421)))
		{
			string text = DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(62421));
			// A parse failure is logged and swallowed, leaving Expires at DateTime.MinValue, the
			// same value as when neither header exists.
			try
			{
				return DateTime.Parse(text, CultureInfo.InvariantCulture);
			}
			catch
			{
				LogWriter.LogWarning(ResourceLoader.LookupString(60333) + text);
			}
		}
		return DateTime.MinValue;
	}

	private static DateTime ParseLastModified(Dictionary<string, string> header)
	{
		// Same pattern as the second branch of ParseExpires: an unparsable value is logged and
		// treated as missing.
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(60015)))
		{
			string text = DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(60015));
			try
			{
				return DateTime.Parse(text, CultureInfo.InvariantCulture);
			}
			catch
			{
				LogWriter.LogWarning(ResourceLoader.LookupString(59981) + text);
			}
		}
		return DateTime.MinValue;
	}

	private static AccessLevel ParseContentEncoding(Dictionary<string, string> header)
	{
		// With the header present, the result is whatever ModeConverter.Current maps the raw value
		// to; Standard is used only when the header is absent.
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(60158)))
		{
			return ModeConverter.Current[DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(60158))];
		}
		return AccessLevel.Standard;
	}

	private static string ParseETag(Dictionary<string, string> header)
	{
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(60138)))
		{
			return DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(60138));
		}
		return string.Empty;
	}

	private static string ParseContentType(Dictionary<string, string> header)
	{
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(60092)))
		{
			return DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(60092));
		}
		return string.Empty;
	}

	private static bool ParseCacheable(Dictionary<string, string> header)
	{
		// bool.Parse accepts only true or false text, so any other value in this header throws out
		// of FromResponse instead of being treated as not cacheable.
		return DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(60032)) && bool.Parse(DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(60032)));
	}

	private static int ParseMaxAge(Dictionary<string, string> header)
	{
		// Two exact values map to 0 and 1. Any other value is logged and then falls through to the
		// second header check. For example, an unrecognized value plus the presence of the second
		// header yields 2, and without it yields -1.
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(59728)))
		{
			string text = DictionaryExtensions.GetValueIgnoreCase<string, string>(header, ResourceLoader.LookupString(59728));
			if (ResourceLoader.LookupString(57406) == text)
			{
				return 0;
			}
			if (ResourceLoader.LookupString(57401) == text)
			{
				return 1;
			}
			LogWriter.LogWarning(ResourceLoader.LookupString(57377) + text);
		}
		// Only the presence of this header matters here; its value is never read.
		if (DictionaryExtensions.ContainsKeyIgnoreCase<string, string>(header, ResourceLoader.LookupString(57589)))
		{
			return 2;
		}
		return -1;
	}

	/// <summary>
	/// Stays -1 unless FromResponse copies the response's length, and it is public, so callers can
	/// also overwrite it.
	/// </summary>
	public long ContentLength = -1L;

	private Dictionary<string, string> headers = new Dictionary<string, string>();

	private HashValue cachePolicy = HashValue.Empty;

	private FlagState cacheControl = new FlagState();

	private DateTime expires = DateTime.MinValue;

	private DateTime lastModified = DateTime.MinValue;

	private AccessLevel contentEncoding = AccessLevel.Standard;

	private ResponseCacheInfo contentInfo = new ResponseCacheInfo();

	private string eTag = string.Empty;

	private string contentType = string.Empty;

	private bool isCacheable;

	private int maxAge = -1;
}

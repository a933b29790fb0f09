/*
 * Builds request URL strings from pieces held in resources, a given type segment and UiText.Title,
 * with an optional tail of query values. Every builder goes through _BaseUri, and every value a
 * caller supplies passes through _Q before it is appended.
 */
using System;

internal static class RequestUrls
{
	private static string _BaseUri(string type, string body)
	{
		// A null body adds nothing, since interpolation formats null as an empty string.
		string text = $"{ResourceLoader.LookupString(38444)}{type}{ResourceLoader.LookupString(38407)}{UiText.Title}{body}";
		return text;
	}

	private static string _BaseUri(string type)
	{
		return RequestUrls._BaseUri(type, null);
	}

	public static string BasePath
	{
		get
		{
			return RequestUrls._BaseUri(ResourceLoader.LookupString(38646));
		}
	}

	public static class RootUrls
	{
		public static string RootPath
		{
			get
			{
				return RequestUrls._BaseUri(ResourceLoader.LookupString(38636));
			}
		}
	}

	public static class QueryStringBuilder
	{
		private static string _Q(string s)
		{
			string str = s;
			// Null becomes empty because Uri.EscapeDataString throws on null.
			if (s == null)
			{
				str = string.Empty;
			}
			return Uri.EscapeDataString(str);
		}

		public static string BuildQueryUrl(string id, string target, string value, string[] items, string extra = null)
		{
			string type = ResourceLoader.LookupString(38392);
			// Seven parts are concatenated in order. The items are joined first and escaped as one
			// value, so the separator is escaped as well. When items and extra are both null,
			// their positions get empty strings.
			string[] array = new string[7];
			array[0] = string.Format(ResourceLoader.LookupString(36779), QueryStringBuilder._Q(id), QueryStringBuilder._Q(target), 5250987825259959837L);
			array[1] = ResourceLoader.LookupString(36137);
			array[2] = QueryStringBuilder._Q(value);
			array[3] = ResourceLoader.LookupString(36112);
			string sep = ResourceLoader.LookupString(65434);
			string[] array3 = items;
			if (items == null)
			{
				array3 = new string[0];
			}
			array[4] = QueryStringBuilder._Q(string.Join(sep, array3));
			array[5] = ResourceLoader.LookupString(65432);
			array[6] = QueryStringBuilder._Q(extra);
			return RequestUrls._BaseUri(type, string.Concat(array));
		}

		public static string BuildKeyValuePath(string name, string value)
		{
			return RequestUrls._BaseUri(ResourceLoader.LookupString(65215), ResourceLoader.LookupString(65183) + QueryStringBuilder._Q(name) + ResourceLoader.LookupString(65158) + QueryStringBuilder._Q(value));
		}
	}
}

/*
 * Lazily builds a single shared instance that maps the three proxy modes to display names loaded
 * from resources. ProxyMode2.Unknown has no entry of its own and is passed to the base as an extra
 * argument.
 */
using System;
using System.Collections.Generic;

internal sealed class ProxyModeNames : CaseAwareMap<ProxyMode2>
{
	public static ProxyModeNames Instance
	{
		get
		{
			return ProxyModeNames._instance.Value;
		}
	}

	private ProxyModeNames() : base(new Dictionary<ProxyMode2, string>
	{
		{
			ProxyMode2.Off,
			ResourceLoader.LookupString(36813)
		},
		{
			ProxyMode2.System,
			ResourceLoader.LookupString(36797)
		},
		{
			ProxyMode2.Manual,
			ResourceLoader.LookupString(36768)
		}
	}, ProxyMode2.Unknown, null)
	{
	}

	private static readonly Lazy<ProxyModeNames> _instance = new Lazy<ProxyModeNames>(() => new ProxyModeNames());
}

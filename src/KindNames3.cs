using System;
using System.Collections.Generic;

internal sealed class KindNames3 : CaseAwareMap<int>
{
	private static readonly Lazy<KindNames3> LazyInstance = new Lazy<KindNames3>(() => new KindNames3());

	private static Dictionary<int, string> DisplayNames = new Dictionary<int, string>
	{
		{ 0, ResourceLoader.LookupString(71428) },
		{ 1, ResourceLoader.LookupString(71439) },
		{ 2, ResourceLoader.LookupString(71639) },
		{ 3, ResourceLoader.LookupString(71622) }
	};

	public static KindNames3 LowercaseValues
	{
		get
		{
			return LazyInstance.Value;
		}
	}

	private KindNames3()
		: base(new Dictionary<int, string>
		{
			{ 0, ResourceLoader.LookupString(71731) },
			{ 1, ResourceLoader.LookupString(71886) },
			{ 2, ResourceLoader.LookupString(71816) },
			{ 3, ResourceLoader.LookupString(71503) }
		}, -1, null)
	{
	}

	public string NameOf(int kind)
	{
		if (!DisplayNames.ContainsKey(kind))
			return ResourceLoader.LookupString(71452);

		return DisplayNames[kind];
	}
}

/*
 * Maps choice codes 0, 1 and 2 to looked-up labels in both directions, and each Instance read
 * constructs a new map.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
internal sealed class ChoiceMap : CaseAwareMap<int>
{
	public static ChoiceMap Instance
	{
		get
		{
			return new ChoiceMap();
		}
	}

	private ChoiceMap() : base(new Dictionary<int, string>
	{
		{
			0,
			ResourceLoader.LookupString(50482)
		},
		{
			1,
			ResourceLoader.LookupString(50470)
		},
		{
			2,
			ResourceLoader.LookupString(50476)
		}
	}, 2, null)
	{
	}
}

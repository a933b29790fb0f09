/*
 * Maps the integers 0 and 1 to looked-up labels, and Instance builds a fresh map on every read.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
internal sealed class BoolLabelMap : CaseAwareMap<int>
{
	public static BoolLabelMap Instance
	{
		get
		{
			return new BoolLabelMap();
		}
	}

	private BoolLabelMap() : base(new Dictionary<int, string>
	{
		{
			0,
			ResourceLoader.LookupString(55510)
		},
		{
			1,
			ResourceLoader.LookupString(55513)
		}
	}, -1, null)
	{
	}
}

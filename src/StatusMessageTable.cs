/*
 * A single shared CaseAwareMap built once through the private constructor. It pairs status codes 0
 * to 4 and 99 with looked-up strings, and hands -1 and null to the base.
 */
using System.Collections.Generic;

internal sealed class StatusMessageTable : CaseAwareMap<int>
{
	StatusMessageTable() : base(new Dictionary<int, string>
	{
		{
			99,
			ResourceLoader.LookupString(96809)
		},

		{
			0,
			ResourceLoader.LookupString(97015)
		},

		{
			1,
			ResourceLoader.LookupString(97022)
		},

		{
			2,
			ResourceLoader.LookupString(96998)
		},

		{
			3,
			ResourceLoader.LookupString(97002)
		},

		{
			4,
			ResourceLoader.LookupString(96980)
		}
	}, -1, null)
	{
	}

	public static readonly StatusMessageTable Instance = new StatusMessageTable();
}

/*
 * Maps the three verbosity levels to display names loaded from resources; unlike the other name
 * maps, it has a public constructor and no shared instance.
 */
using System.Collections.Generic;
using cylelin.lib;

internal sealed class VerbosityNames : CaseAwareMap<LogVerbosity>
{
	public VerbosityNames() : base(new Dictionary<LogVerbosity, string>
	{
		{
			LogVerbosity.Verbose,
			ResourceLoader.LookupString(37425)
		},
		{
			LogVerbosity.Brief,
			ResourceLoader.LookupString(37356)
		},
		{
			LogVerbosity.WarningsAndErrors,
			ResourceLoader.LookupString(37334)
		}
	}, LogVerbosity.Unknown, null)
	{
	}
}

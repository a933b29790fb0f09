using System;
using System.Linq;
using System.Text.RegularExpressions;

internal abstract class PatternLookup : Command
{
	protected override CommandBase2 Definition
	{
		get
		{
			return new SettingsProvider();
		}
	}

	public static bool FindMatches(string name, out AccountBase[] matches, bool quiet = false)
	{
		// The name is used both as a case-insensitive glob on the region code and as an exact,
		// case-sensitive display name match.
		GlobRegex pattern = new GlobRegex(name, RegexOptions.IgnoreCase);
		matches = (from x in ProfileStore.Items
		where pattern.IsMatch(x.RegionCode) || x.DisplayName == name
		select x).ToArray<AccountBase>();
		// Quiet callers get an empty array with no warning.
		if (!matches.Any<AccountBase>() && !quiet)
		{
			ConsoleWriter.WriteWarning(ResourceLoader.LookupString(7966) + name + ResourceLoader.LookupString(8122));
		}
		return matches.Any<AccountBase>();
	}

	public static bool TryFindSingle(string name, out AccountBase account)
	{
		account = null;
		AccountBase[] array;
		if (!PatternLookup.FindMatches(name, out array, false))
		{
			return false;
		}
		// Several matches count as failure, not a pick of the first.
		if (array.Count<AccountBase>() > 1)
		{
			ConsoleWriter.WriteWarning(ResourceLoader.LookupString(8066) + name + ResourceLoader.LookupString(336));
			return false;
		}
		account = array.First<AccountBase>();
		// Null only if the store holds a null entry.
		return null != account;
	}
}

using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class ModeConverter : CaseAwareMap<AccessLevel>
{
	public static readonly CaseAwareMap<AccessLevel> Instance = new LabelConverter();

	private static readonly AccessLevel[] SupportedModes = new AccessLevel[]
	{
		AccessLevel.AuthenticatedRead,
		AccessLevel.BucketOwnerFullControl,
		AccessLevel.AwsExecRead
	};

	private static readonly Dictionary<string, ModeConverter> Converters = new Dictionary<string, ModeConverter>
	{
		{ string.Empty, new ModeConverter(null) }
	};

	private readonly AccountBase account;

	public static string ToText(AccessLevel mode)
	{
		//These values have no text of their own
		if (mode == AccessLevel.None || mode == AccessLevel.Unchanged || mode == AccessLevel.Mixed)
			throw new ArgumentOutOfRangeException(ResourceLoader.LookupString(70638), ResourceLoader.LookupString(70579));

		return Instance[mode];
	}

	public static AccessLevel ParseMode(string text)
	{
		if (text == ResourceLoader.LookupString(70245))
			return AccessLevel.Default;

		if (text == ResourceLoader.LookupString(70213))
			return AccessLevel.Unchanged;

		if (text == ResourceLoader.LookupString(70190))
			return AccessLevel.Mixed;

		//In any other case
		return Instance[text];
	}

	public static ModeConverter Current
	{
		get
		{
			lock (Converters)
			{
				if (!ProfileStore.HasActiveItem)
					return Converters[string.Empty];

				ModeConverter converter;
				if (!Converters.TryGetValue(ProfileStore.ActiveItem.DisplayName, out converter) || !ReferenceEquals(converter.account, ProfileStore.ActiveItem))
					Converters[ProfileStore.ActiveItem.DisplayName] = new ModeConverter(ProfileStore.ActiveItem);

				return Converters[ProfileStore.ActiveItem.DisplayName];
			}
		}
	}

	private AccessLevel[] BuildModes()
	{
		List<AccessLevel> modes = new List<AccessLevel>
		{
			AccessLevel.Private,
			AccessLevel.PublicRead,
			AccessLevel.PublicReadWrite,
			AccessLevel.AuthenticatedRead,
			AccessLevel.BucketOwnerRead,
			AccessLevel.BucketOwnerFullControl,
			AccessLevel.LogDeliveryWrite
		};

		if (!(account is AmazonProvider))
			modes.Add(AccessLevel.Default);

		return modes.ToArray();
	}

	public override string GetValue(AccessLevel mode)
	{
		if (mode.Index < 0)
			return mode.Name;

		if (AccessLevel.Default != mode)
			return base.GetValue(mode);

		if (!(account is AmazonProvider))
			return base.GetValue(mode);

		return base.GetValue(mode) + ResourceLoader.LookupString(70301);
	}

	public override AccessLevel GetKey(string text)
	{
		return ParseMode(text);
	}

	public static bool IsSupported(AccessLevel mode)
	{
		return SupportedModes.Contains(mode);
	}

	private AccessLevel[] ApplyProviderFilter(AccessLevel[] modes)
	{
		CompatibleProvider provider = account as CompatibleProvider;
		if (provider == null)
			return modes;

		return provider.options.MergeWith(modes);
	}

	public AccessLevel[] Modes
	{
		get
		{
			return ApplyProviderFilter(BuildModes());
		}
	}

	public string[] ModeNames
	{
		get
		{
			return Modes.Select(mode => Current[mode]).ToArray();
		}
	}

	private partial class LabelConverter : CaseAwareMap<AccessLevel>
	{
		public override string GetValue(AccessLevel mode)
		{
			return mode.Name;
		}

		public override AccessLevel GetKey(string text)
		{
			return AccessLevel.Parse(text);
		}
	}
}

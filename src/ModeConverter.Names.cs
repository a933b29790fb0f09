using System.Collections.Generic;
using System.Linq;

internal sealed partial class ModeConverter
{
	private ModeConverter(AccountBase account)
		: base(AccessLevel.All.ToDictionary(mode => mode, mode => mode.Name), AccessLevel.None, null)
	{
		this.account = account;
	}

	private partial class LabelConverter
	{
		public LabelConverter()
			: base(new Dictionary<AccessLevel, string>(), AccessLevel.None, null)
		{
		}
	}
}

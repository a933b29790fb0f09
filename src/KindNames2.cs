using System;
using System.Collections.Generic;

/// <summary>
/// Names three kind codes, with KindCode.e as the fallback key.
/// </summary>
internal sealed class KindNames2 : CaseAwareMap<KindCode>
{
    public static KindNames2 Instance
    {
        get
        {
            return instance.Value;
        }
    }

    private KindNames2() : base(new Dictionary<KindCode, string>
	{
		{
			KindCode.b,
			ResourceLoader.LookupString(48823)
		},
		{
			KindCode.c,
			ResourceLoader.LookupString(48819)
		},
		{
			KindCode.d,
			ResourceLoader.LookupString(48817)
		}
	}, KindCode.e, null)
    {
    }

    private static readonly Lazy<KindNames2> instance = new Lazy<KindNames2>(() => new KindNames2());
}

using System;
using System.Collections.Generic;

/// <summary>
/// Maps codes 0 to 5 to resource strings. 6 is passed as the fallback key.
/// </summary>
internal sealed class ErrorMessages2 : CaseAwareMap<int>
{
    public static ErrorMessages2 Instance
    {
        get
        {
            return instance.Value;
        }
    }

    private ErrorMessages2() : base(new Dictionary<int, string>
	{
		{
			0,
			ResourceLoader.LookupString(49011)
		},
		{
			1,
			ResourceLoader.LookupString(48966)
		},
		{
			2,
			ResourceLoader.LookupString(48767)
		},
		{
			3,
			ResourceLoader.LookupString(48726)
		},
		{
			4,
			ResourceLoader.LookupString(48705)
		},
		{
			5,
			ResourceLoader.LookupString(48666)
		}
	}, 6, null)
    {
    }

    private static readonly Lazy<ErrorMessages2> instance = new Lazy<ErrorMessages2>(() => new ErrorMessages2());
}

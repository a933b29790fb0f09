/// <summary>
/// Holds a license record's fields with defaults, and offers parsing, signature, feature and expiry
/// checks that all forward to MethodInvoker.bw. Each method puts its arguments into an object
/// array, or passes null when it has none. It then calls bw with a fixed integer, an optional
/// MethodBase, and either the instance or null for static members, and casts the returned object to
/// its own return type. Parse is the static entry point that returns an instance, and the instance
/// checks then run against that object.
/// </summary>
internal sealed class LicenseData
{
	public static LicenseData Parse(string text)
	{
		object[] args = new object[]
		{
			text
		};
		// Because Parse is static, null is passed as the instance and the MethodBase is resolved
		// against typeof(LicenseData) rather than a runtime type.
		return (LicenseData)MethodInvoker.bw(6229794, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseData).TypeHandle), null, args);
	}

	public bool Verify(string text)
	{
		object[] args = new object[]
		{
			text
		};
		return (bool)MethodInvoker.bw(6228998, null, this, args);
	}

	private static System.Security.Cryptography.RSACryptoServiceProvider CreateRsaProvider()
	{
		return (System.Security.Cryptography.RSACryptoServiceProvider)MethodInvoker.bw(6229877, null, null, null);
	}

	public bool VerifyFeatures(string name, string[] values)
	{
		object[] args = new object[]
		{
			name,
			values
		};
		// Resolves the current method against the object's runtime type through GetType, and
		// passes name before values.
		return (bool)MethodInvoker.bw(6228037, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, args);
	}

	public bool IsExpired(System.DateTime now)
	{
		object[] args = new object[]
		{
			now
		};
		// The DateTime is boxed into the argument array, so the caller decides which moment counts
		// as now.
		return (bool)MethodInvoker.bw(6228374, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, args);
	}

	private string BuildSignedText()
	{
		return (string)MethodInvoker.bw(6227301, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, null);
	}

	private static void AppendField(System.Text.StringBuilder builder, string name, string value)
	{
		object[] args = new object[]
		{
			builder,
			name,
			value
		};
		MethodInvoker.bw(6227663, null, null, args);
	}

	private static string[] SplitValues(string text)
	{
		object[] args = new object[]
		{
			text
		};
		return (string[])MethodInvoker.bw(6227471, null, null, args);
	}

	private static string[] CleanValues(string[] values)
	{
		object[] args = new object[]
		{
			values
		};
		return (string[])MethodInvoker.bw(6227758, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseData).TypeHandle), null, args);
	}

	private static string EncodeValue(string text)
	{
		object[] args = new object[]
		{
			text
		};
		return (string)MethodInvoker.bw(6227816, null, null, args);
	}

	private byte[] SignedBytes
	{
		get
		{
			// There is no backing field, so every read calls bw again.
			return (byte[])MethodInvoker.bw(6228418, null, this, null);
		}
	}
	public int Version = 1;

	public string ProductName = string.Empty;

	public string Holder = string.Empty;

	public string Contact = string.Empty;

	public string Edition = string.Empty;

	/// <summary>
	/// Starts as an empty array rather than null, so it can be enumerated without a null check.
	/// </summary>
	public string[] Features = new string[0];

	public int MaxUses = -1;

	/// <summary>
	/// The optional dates and the seat limit stay null until assigned, and IssueTicks starts at
	/// zero independently of IssuedOn.
	/// </summary>
	public System.Nullable<System.DateTime> IssuedOn = null;

	public long IssueTicks = 0L;

	/// <summary>
	/// The initializer runs on every construction, so each instance records its own UTC creation
	/// time unless this is overwritten.
	/// </summary>
	public System.DateTime CreatedUtc = System.DateTime.UtcNow;

	public string Signature = string.Empty;

	public System.Nullable<System.DateTime> ExpiresOn = null;

	public System.Nullable<int> MaxSeats = null;

	public string Payload = string.Empty;

	public string Salt = string.Empty;

	public System.Nullable<System.DateTime> LastVerified = null;

	public string Note = string.Empty;

	public LicenseData()
	{
	}

	[System.Serializable]
	private sealed class LambdaCache
	{
		public LambdaCache()
		{
		}

		internal bool IsFeatureAllowed(string text)
		{
			object[] args = new object[]
			{
				text
			};
			return (bool)MethodInvoker.bw(6226068, null, this, args);
		}

		internal string Normalize(string text)
		{
			object[] args = new object[]
			{
				text
			};
			return (string)MethodInvoker.bw(6226104, null, this, args);
		}

		/// <summary>
		/// Runs once, before the type is first used, and its setup goes only through bw.
		/// </summary>
		static LambdaCache()
		{
			MethodInvoker.bw(6227828, null, null, null);
		}

		public static readonly LicenseData.LambdaCache Instance;

		public static System.Func<string, bool> IsValidFilter;

		public static System.Func<string, string> TransformFunc;
	}

	/// <summary>
	/// Pairs a public AllowedValues array with an instance Matches method that passes this and the
	/// text to bw.
	/// </summary>
	private sealed class ValueFilter
	{
		public ValueFilter()
		{
		}

		internal bool Matches(string text)
		{
			object[] args = new object[]
			{
				text
			};
			return (bool)MethodInvoker.bw(6226142, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, args);
		}

		public string[] AllowedValues;
	}

	private static class TextTransforms
	{
		/// <summary>
		/// A public static delegate field, which stays null until something assigns it.
		/// </summary>
		public static System.Func<string, string> Transform;
	}
}

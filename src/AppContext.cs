using System;

/// <summary>
/// Process-wide helpers: new account ids and the text clean-up of names and hosts.
/// </summary>
internal sealed class AppContext
{
	public static readonly AppContext Current = new AppContext();

	public string GenerateName()
	{
		return Guid.NewGuid().ToString();
	}

	/// <summary>
	/// Trims the text; null stays null.
	/// </summary>
	public string SafeTrim(string text)
	{
		return (text == null) ? null : text.Trim();
	}
}

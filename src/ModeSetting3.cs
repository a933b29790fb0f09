/*
 * Wraps an integer mode read from or written to markup, with BoolLabelMap converting between the
 * integer and its text label. IsActive is true only when Mode equals 1.
 */
using System.Xml;

// ReSharper disable once CheckNamespace
internal sealed class ModeSetting3
{
	public int Mode
	{
		get
		{
			return this.mode;
		}
		private set
		{
			this.mode = value;
		}
	}

	public bool IsActive
	{
		get
		{
			return 1 == this.Mode;
		}
	}

	public ModeSetting3()
	{
	}

	public ModeSetting3(int a)
	{
		this.Mode = a;
	}

	public string Describe()
	{
		return ResourceLoader.LookupString(55435) + BoolLabelMap.Instance[this.Mode] + ResourceLoader.LookupString(55293);
	}

	public static ModeSetting3 FromXml(string a)
	{
		XmlElement xmlElement = XmlLoader.Parse(a).DocumentElement[ResourceLoader.LookupString(53312)];
		if (xmlElement != null)
		{
			return new ModeSetting3(BoolLabelMap.Instance[xmlElement.InnerText]);
		}
		// A missing element yields -1 instead of the parameterless constructor's 0.
		return new ModeSetting3(-1);
	}

	private int mode;
}

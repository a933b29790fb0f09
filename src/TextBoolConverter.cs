/// <summary>
/// Gives two-word string converters, where true maps to the first word and false to the second, and
/// a byte converter where true is 1 and false is 0. Reading text back compares it against the true
/// word while ignoring case, so any other text reads as false, including the false word,
/// misspellings and null.
/// </summary>
internal abstract class TextBoolConverter : BoolConverter<string>
{
    protected override string
    FromBool(bool flag)
    {
        if (flag)
        {
            return TrueValue;
        }
        return FalseValue;
    }
    protected override bool
    Matches(string value)
    {
        return string.Equals
        (
            value
            , 
            TrueValue
            , 
            global::System.StringComparison.InvariantCultureIgnoreCase
        );
    }
}
/// <summary>
/// True is "Disable", so "disable" reads as true and "Enable" reads as false.
/// </summary>
internal sealed class FirstTextConverter : TextBoolConverter
{
    /// <summary>
    /// Each read builds a new converter; converters hold no state, so any instance behaves the
    /// same.
    /// </summary>
    public static FirstTextConverter Instance
    {
        get
        {
            return new FirstTextConverter();
        }
    }
    protected override string TrueValue
    {
        get
        {
            return "Disable";
        }
    }
    protected override string FalseValue
    {
        get
        {
            return "Enable";
        }
    }
}
/// <summary>
/// True is "Private" and false is "Public".
/// </summary>
internal sealed class SecondTextConverter : TextBoolConverter
{
    public static SecondTextConverter Instance
    {
        get
        {
            return new SecondTextConverter();
        }
    }
    protected override string TrueValue
    {
        get
        {
            return "Private";
        }
    }
    protected override string FalseValue
    {
        get
        {
            return "Public";
        }
    }
}
internal sealed class ByteBoolConverter : BoolConverter<byte>
{
    public static ByteBoolConverter Instance
    {
        get
        {
            return new ByteBoolConverter();
        }
    }
    protected override byte TrueValue
    {
        get
        {
            return 1;
        }
    }
    protected override byte FalseValue
    {
        get
        {
            return 0;
        }
    }
    protected override byte
    FromBool(bool flag)
    {
        if (flag)
        {
            return TrueValue;
        }
        return FalseValue;
    }
    /// <summary>
    /// Only the byte 1 reads as true; 0, 2 and every other byte read as false.
    /// </summary>
    protected override bool
    Matches(byte value)
    {
        return TrueValue == value;
    }
}

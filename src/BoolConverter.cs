/// <summary>
/// Turns a bool into one of two values of T through the bool indexer, and a T back into a bool
/// through the T indexer; subclasses supply both values and the matching rule.
/// </summary>
internal abstract class BoolConverter<T>
{
    public T 
    this[bool flag]
    {
        get
        {
            return 
            FromBool(flag);
        }
    }
    public bool
    this[T value]
    {
        get
        {
            return 
            Matches(value);
        }
    }
    protected abstract T
    TrueValue
    {
        get;
    }
    protected abstract T
    FalseValue
    {
        get;
    }
    protected abstract T
    FromBool(bool flag);
    protected abstract bool
    Matches(T value);
}

/// <summary>
/// Members follow the usual start, current position and end order.
/// </summary>
public enum SeekOrigin
{
    Begin = 0,
    Current = 1,
    End = 2
};

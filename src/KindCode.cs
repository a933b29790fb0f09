/// <summary>
/// Answer to a file conflict prompt; e is the unrecognised answer.
/// </summary>
internal enum KindCode
{
    b,
    c,
    d,
    e
}

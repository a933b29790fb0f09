namespace Ionic
{
    /// <summary>
    /// NONE at 0 is the default when no conjunction is set.
    /// </summary>
    internal enum LogicalConjunction
    {
        NONE = 0,
        AND = 1,
        OR = 2,
        XOR = 3
    };

    internal enum WhichTime
    {
        atime = 0,
        mtime = 1,
        ctime = 2
    };
}

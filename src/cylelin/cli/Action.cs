namespace cylelin.cli
{
    /// <summary>
    /// Unknown at -1 marks an action that is neither Get nor Set.
    /// </summary>
    public enum Action
    {
        Get = 0,
        Set = 1,
        Unknown = -1
    };
}

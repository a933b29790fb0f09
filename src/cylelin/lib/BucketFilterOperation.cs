namespace cylelin.lib
{
    /// <summary>
    /// Explicit values fix each operation's number, so renumbering changes what any stored number
    /// maps to.
    /// </summary>
    internal enum BucketFilterOperation
    {
        MatchesPattern = 0,
        Equals = 1,
        Contains = 2,
        DoesNotContain = 3,
        StartsWith = 4,
        EndsWith = 5,
        OnDate = 6,
        OnOrBefore = 7,
        OnOrAfter = 8,
        Between = 9,
        RegionEquals = 10,
        RegionDoesNotEqual = 11
    }
}

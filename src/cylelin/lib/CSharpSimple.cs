namespace cylelin.lib
{
    #region AccountHelper classes
    /// <summary>
    /// Values are explicit and not in declaration order, so members are identified by number; keep
    /// existing numbers when adding kinds.
    /// </summary>
    internal enum AccountType
    {
        Default = 0,
        Compatible = 1,
        China = 2,
        GovCloud = 3,
        GovCloudFips = 33,
        Ec2Role = 4,
        EuropeanSovereignCloud = 7,
        AssumeRole = 44,
        GetSessionToken = 45,
        SSO = 46,
        GovCloudSSO = 47,
        GovCloudFipsSSO = 48,
        EnvironmentVariables = 5,
        ConfigFile = 6,
        Unknown = -1
    };
    #endregion

    /// <summary>
    /// Numbers are explicit; the negated pattern and equality checks sit at 16 and 17 rather than
    /// beside their positive forms.
    /// </summary>
    internal enum ListingFilterOperation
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
        CategoryEquals = 10,
        CategoryDoesNotEqual = 11,
        SizeEquals = 12,
        SizeAtLeast = 13,
        SizeAtMost = 14,
        SizeBetween = 15,
        DoesNotMatchPattern = 16,
        DoesNotEqual = 17,
        TimeEquals = 18,
        TimeOnOrBefore = 19,
        TimeOnOrAfter = 20,
        TimeBetween = 21
    };

    internal enum LogVerbosity
    {
        Verbose = 0,
        Brief = 1,
        WarningsAndErrors = 2,
        Unknown = -1
    };

    /// <summary>
    /// Unknown is -1 so it never collides with a real addressing style.
    /// </summary>
    internal enum S3AddressingModel
    {
        Path = 0,
        VirtualHost = 1,
        Unknown = -1
    };

    /// <summary>
    /// Each member's number equals its signing version; Unknown is -1.
    /// </summary>
    internal enum Sig
    {
        V2 = 2,
        V4 = 4,
        Unknown = -1
    };
}

/*
 * Declares three enumerations for account kinds, S3 addressing styles and signature versions, each
 * with an Unknown member set to -1.
 */
namespace cylelin_win32
{
    public enum AccountType
    {
        Default = 0,
        Compatible = 1,
        China = 2,
        GovCloud = 3,
        GovCloudFips = 33,
        Ec2Role = 4,
        AssumeRole = 44,
        GetSessionToken = 45,
        SSO = 46,
        EnvironmentVariables = 5,
        ConfigFile = 6,
        Unknown = -1
    }

    public enum S3AddressingModel
    { 
        Path = 0,
        VirtualHost = 1,
        Unknown = -1
    }

    public enum Sig
    {
        /// <summary>
        /// Explicit values make V2 and V4 cast to the integers 2 and 4.
        /// </summary>
        V2 = 2,
        V4 = 4,
        Unknown = -1
    }
}

using System;

/// <summary>
/// Stand-in for the role sign-in call (AssumeRole) of the security token service: that service is
/// not rebuilt here, so the request never reaches one and always fails, leaving the account's old
/// keys in place.
/// </summary>
internal sealed class RoleRequest : JobBase
{
    public RoleCredentials Credentials;

    private readonly string roleArn;

    public bool HasCredentials
    {
        get
        {
            return Credentials != null;
        }
    }

    public RoleRequest(string roleArn, string sessionName, string note, uint seconds, string externalId)
    {
        this.roleArn = roleArn;
    }

    protected override string Label()
    {
        return roleArn;
    }

    public override void Execute()
    {
        throw new InvalidOperationException(roleArn);
    }

    internal sealed class RoleCredentials
    {
        public string AccessKeyId;

        public string SecretAccessKey;

        public string SessionToken;

        public DateTime Expiration;
    }
}

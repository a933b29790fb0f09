using cylelin.lib;

/// <summary>
/// Single sign-on account types whose underlying account is a fixed GovCloud or GovCloud FIPS
/// account instance.
/// </summary>
internal sealed class GovCloudSsoAccount : SsoAccount {
    public override AccountType Kind => AccountType.GovCloudSSO;
    protected override AccountBase Account => _ed;
    private readonly AccountBase _ed = new GovCloudAccount();
}
internal sealed class GovCloudFipsSsoAccount : SsoAccount {
    public override AccountType Kind => AccountType.GovCloudFipsSSO;
    protected override AccountBase Account => _ed;
    private readonly AccountBase _ed = new GovCloudFipsAccount();
}

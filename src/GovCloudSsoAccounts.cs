/*
 * Two SsoAccount variants that differ only in the AccountKind they report and in the account each
 * creates per instance and exposes as Delegate.
 */
using cylelin.lib;

internal sealed class GovCloudSsoAccount : SsoAccount {
    public override AccountType AccountKind => AccountType.GovCloudSSO;
    protected override AccountBase Delegate => _ed;
    private readonly AccountBase _ed = new GovCloudAccount();
}
internal sealed class GovCloudFipsSsoAccount : SsoAccount {
    public override AccountType AccountKind => AccountType.GovCloudFipsSSO;
    protected override AccountBase Delegate => _ed;
    private readonly AccountBase _ed = new GovCloudFipsAccount();
}

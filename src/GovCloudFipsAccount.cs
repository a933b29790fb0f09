/*
 * FIPS variant of the GovCloud account. It reports its own kind, marks the table constant, lists
 * its own endpoints and resolves hosts from another template, inheriting the rest.
 */
using cylelin.lib;

sealed class GovCloudFipsAccount : GovCloudAccount
{
    public override AccountType AccountKind => AccountType.GovCloudFips;
    public override bool ConstantTable => true;
    public override CacheKey[] Endpoints => _supported;

    public override string ResolveHost(string region)
    {
        if (UseDualStack)
        {
            return BuildEndpoint(ResourceLoader.LookupString(24754), region);
        }
        else
        {
            return BuildHost(ResourceLoader.LookupString(24754), region);
        }
    }

    /// <summary>
    /// Declared here because the base list is private. The second entry's names are looked up at
    /// runtime.
    /// </summary>
    readonly PriceTier[] _supported = new[]
    {
        new PriceTier{ BucketName = "us-gov-west-1", ObjectKey = "GovCloud (US)" },
        new PriceTier{ BucketName = ResourceLoader.LookupString(24712), ObjectKey = ResourceLoader.LookupString(40826) }
    };
}

/*
 * Describes an account with a single European sovereign region and exposes that one endpoint. It
 * builds host names from looked-up templates and the region. ResolveHost calls BuildEndpoint when
 * UseDualStack is set and BuildHost otherwise, using the same template.
 */
using System.Collections.Generic;
using cylelin.lib;

/// <summary>
/// EU Sovereign Cloud
/// </summary>
sealed class EuropeanSovereignAccount : AccountBase
{
    #region Protected Storage

    readonly SignatureV4Profile2[] _supported = new[]
    {
        new SignatureV4Profile2 { BucketName = "eusc-de-east-1", ObjectKey = "European Sovereign Cloud" }
    };
    #endregion Protected Storage



    public override AccountType AccountKind => AccountType.EuropeanSovereignCloud;

    public override string SchemeName => "s3.amazonaws.com";

    public override string DomainSuffix => "s3.<region>.amazonaws.com";


    /// <summary>
    /// Both names use the bucket name of PrimaryEndpoint, not a caller's region.
    /// </summary>
    public override string SigningName => BuildHost(ResourceLoader.LookupString(24980), PrimaryEndpoint.BucketName);

    public override string ProviderName => BuildHost(ResourceLoader.LookupString(24702), PrimaryEndpoint.BucketName);



    public override bool IsLegacy => false;

    public override bool RequiresSignature => false;

    /// <summary>
    /// Reports a change for every region id, since the argument is ignored.
    /// </summary>
    public override bool IsEndpointChanged(string regionId)
    {
        return true;
    }


    public override CacheKey[] Endpoints => _supported;

    public override string ResolveHost(string region)
    {

        if (UseDualStack)
        {
            return BuildEndpoint(ResourceLoader.LookupString(24677), region);
        }
        else
        {
            return BuildHost(ResourceLoader.LookupString(24677), region);
        }
    }

    public override string ResolveObjectUrl(string region)
    {
        return BuildHost(ResourceLoader.LookupString(24670), region);
    }

    /// <summary>
    /// Only the two keys are listed, each passed through MaskSecret with the export flag.
    /// </summary>
    protected override void FillDictionary(Dictionary<string, object> dict, bool isExporting)
    {
        dict.Add("access_key", MaskSecret(AccessKey, isExporting));
        dict.Add("secret_key", MaskSecret(SecretKey, isExporting));
    }
}

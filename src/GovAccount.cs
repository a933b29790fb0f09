/*
 * Defines the GovCloud account with two regions and the per-level price table that its endpoints
 * carry. Host names come from a looked-up template, switching to BuildEndpoint when UseDualStack
 * is set. ResolveObjectUrl returns null, so no object URL is produced.
 */
using System.Collections.Generic;
using cylelin.lib;

class GovCloudAccount : AccountBase
{
    #region Protected Storage

    /// <summary>
    /// Private, so the FIPS subclass declares its own list instead of reusing this one.
    /// </summary>
    readonly PriceTier[] _supported = new[]
    {
        new PriceTier{BucketName = "us-gov-west-1", ObjectKey = "GovCloud (US-West)" },
        new PriceTier{BucketName = "us-gov-east-1", ObjectKey = "GovCloud (US-East)" }
    };
    #endregion Protected Storage



    const string S3EndpointFmt = "s3";

    public override AccountType AccountKind => AccountType.GovCloud;

    /// <summary>
    /// The doubled braces survive interpolation, giving the literal text s3-{0}.amazonaws.com with
    /// the {0} placeholder left in place.
    /// </summary>
    public override string SchemeName => $"{S3EndpointFmt}-{{0}}.amazonaws.com";

    public override string SigningName => $"{S3EndpointFmt}.<region>.amazonaws.com";


    public override string ProviderName => BuildHost(ResourceLoader.LookupString(40279), PrimaryEndpoint.BucketName);

    public override bool IsLegacy => false;

    public override bool RequiresSignature => false;

    public override bool IsEndpointChanged(string regionId)
    {
        return true;
    }

    public override CacheKey[] Endpoints => _supported;

    public override string ResolveHost(string region)
    {
        if (UseDualStack)
        {
            return BuildEndpoint(ResourceLoader.LookupString(40275), region);
        }
        else
        {
            return BuildHost(ResourceLoader.LookupString(40275), region);
        }
    }

    public override string ResolveObjectUrl(string region)
    {
        return null;
    }

    protected override void FillDictionary(Dictionary<string, object> dict, bool isExporting)
    {
        dict.Add("access_key", MaskSecret(AccessKey, isExporting));
        dict.Add("secret_key", MaskSecret(SecretKey, isExporting));

    }
}

sealed class PriceTier : CacheKey
{
    public PriceTier()
    {
        signatureVersion = Sig.V4;
        // The outer key is the access level and the inner key an integer. Glacier has no entry for
        // key 0, while StandardIA has entries for 0, 1 and 2.
        headers = new Dictionary<AccessLevel, Dictionary<int, float>>()
        {
            { AccessLevel.StandardIA, new Dictionary<int, float>() { { 0, 0.039f }, { 1, 0.013f }, { 2, 0.00325f } } },
            { AccessLevel.Glacier, new Dictionary<int, float>() { { 1, 0.026f }, { 2, 0.00034f } } }
        };
    }
}

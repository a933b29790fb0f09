/*
 * Describes an account of kind China on top of AccountBase. It has a fixed pair of
 * SignatureV4Profile endpoints, builds hosts from ResourceLoader strings through BuildHost or
 * BuildEndpoint, and writes the access and secret keys, masked on request, into a dictionary.
 */
using System.Collections.Generic;
using cylelin.lib;

// ReSharper disable once CheckNamespace
internal sealed class ChinaProvider : AccountBase
{
    #region Fields ////////////////////////////////////////////////////////////
    /// <summary>
    /// Both entries are SignatureV4Profile, so each carries Sig.V4 and that class's preset rate
    /// table; Endpoints hands out this same array.
    /// </summary>
    private readonly SignatureV4Profile[] endpoints =
    {
        new SignatureV4Profile
        {
            BucketName = ResourceLoader.DecodeString2(50141),
            ObjectKey = ResourceLoader.DecodeString2(50112)
        },
        new SignatureV4Profile
        {
            BucketName = ResourceLoader.DecodeString2(50120),
            ObjectKey = ResourceLoader.DecodeString2(50107)
        }
    };
    #endregion Fields


    #region Properties ////////////////////////////////////////////////////////
    public override AccountType AccountKind => AccountType.China;
    public override bool IsLegacy => false;
    public override bool RequiresSignature => false;
    public override string SchemeName => ResourceLoader.DecodeString2(50253);
    public override string DomainSuffix => ResourceLoader.DecodeString2(49946);
    public override string ProviderName => BuildHost(ResourceLoader.DecodeString2(49931), PrimaryEndpoint.BucketName);
    #endregion Properties


    #region Methods ///////////////////////////////////////////////////////////
    /// <summary>
    /// Returns true for any argument, including null.
    /// </summary>
    public override bool IsEndpointChanged(string endpoint)
    {
        return true;
    }

    /// <summary>
    /// Array covariance lets the SignatureV4Profile[] be returned as CacheKey[], but storing a
    /// plain CacheKey into it throws ArrayTypeMismatchException.
    /// </summary>
    public override CacheKey[] Endpoints
    {
        get { return endpoints; }
    }

    /// <summary>
    /// UseDualStack picks BuildEndpoint over BuildHost; both receive the same prefix and the
    /// region.
    /// </summary>
    public override string ResolveHost(string region)
    {
        return UseDualStack
            ? BuildEndpoint(ResourceLoader.DecodeString2(50167), region)
            : BuildHost(ResourceLoader.DecodeString2(50167), region);
    }

    public override string ResolveObjectUrl(string region)
    {
        return BuildHost(ResourceLoader.DecodeString2(50162), region);
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if either key is already in values, so the
    /// dictionary passed in must not hold them yet.
    /// </summary>
    protected override void FillDictionary(Dictionary<string, object> values, bool mask)
    {
        var accessKeyName = ResourceLoader.DecodeString2(50169);
        var secretKeyName = ResourceLoader.DecodeString2(50157);
        values.Add(accessKeyName, MaskSecret(AccessKey, mask));
        values.Add(secretKeyName, MaskSecret(SecretKey, mask));
    }
    #endregion Methods
}

/*
 * Defines AmazonProvider, an account with IsLegacy and RequiresSignature true whose endpoint table
 * is built once per instance in the constructor. It also defines SignatureV4Profile, a CacheKey
 * preset to Sig.V4 with its own rate table. Each AmazonProvider endpoint pairs a signature version
 * and two looked-up strings with a nested dictionary from CreateRates. Hosts come from
 * ResourceLoader strings combined with the region through BuildHost or BuildEndpoint, and
 * UseDualStack also switches CompatibleHost. FillDictionary writes the access and secret keys,
 * masked on request.
 */
using System.Collections.Generic;
using cylelin.lib;

// ReSharper disable once CheckNamespace
internal class AmazonProvider : AccountBase
{
    #region Fields ////////////////////////////////////////////////////////////
    /// <summary>
    /// Filled once in the constructor and returned by Endpoints as the same array, so changes made
    /// through Endpoints affect this provider.
    /// </summary>
    private readonly CacheKey[] endpoints;
    #endregion Fields


    #region Constructors //////////////////////////////////////////////////////
    public AmazonProvider()
    {
        // The table has 29 entries, 11 with Sig.V2 and 18 with Sig.V4. Each entry calls
        // CreateRates, so no two entries share a dictionary, and editing one entry's headers
        // leaves the others alone. Every call passes 0f as the third argument, so StandardIA key 2
        // is zero in each entry, whereas SignatureV4Profile sets a non-zero value there.
        endpoints = new CacheKey[]
        {
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(39933), ObjectKey = ResourceLoader.DecodeString2(39891), headers = CreateRates(0.03f, 0.01f, 0f, 0.02f, 0.0025f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(39885), ObjectKey = ResourceLoader.DecodeString2(39859), headers = CreateRates(0.03f, 0.01f, 0f, 0.02f, 0.0025f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(39842), ObjectKey = ResourceLoader.DecodeString2(39848), headers = CreateRates(0.033f, 0.011f, 0f, 0.022f, 0.0035f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(39808), ObjectKey = ResourceLoader.DecodeString2(39542), headers = CreateRates(0.03f, 0.01f, 0f, 0.02f, 0.0025f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(39527), ObjectKey = ResourceLoader.DecodeString2(39528), headers = CreateRates(0.033f, 0.011f, 0f, 0.022f, 0.0005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(39513), ObjectKey = ResourceLoader.DecodeString2(39503), headers = CreateRates(0.033f, 0.011f, 0f, 0.022f, 0.0005f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(39481), ObjectKey = ResourceLoader.DecodeString2(39471), headers = CreateRates(0.03f, 0.01f, 0f, 0.02f, 0.003f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(39440), ObjectKey = ResourceLoader.DecodeString2(39430), headers = CreateRates(0.0315f, 0.0105f, 0f, 0.021f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(39434), ObjectKey = ResourceLoader.DecodeString2(39664), headers = CreateRates(0.0315f, 0.0105f, 0f, 0.021f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(39655), ObjectKey = ResourceLoader.DecodeString2(39656), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(39643), ObjectKey = ResourceLoader.DecodeString2(39628), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(39600), ObjectKey = ResourceLoader.DecodeString2(39591), headers = CreateRates(0.03f, 0.01f, 0f, 0.02f, 0.003f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(39574), ObjectKey = ResourceLoader.DecodeString2(41542), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(41528), ObjectKey = ResourceLoader.DecodeString2(41495), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(41713), ObjectKey = ResourceLoader.DecodeString2(41669), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(41663), ObjectKey = ResourceLoader.DecodeString2(41634), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(41627), ObjectKey = ResourceLoader.DecodeString2(41324), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(41292), ObjectKey = ResourceLoader.DecodeString2(54767), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(54016), ObjectKey = ResourceLoader.DecodeString2(54259), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(54231), ObjectKey = ResourceLoader.DecodeString2(54206), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(54167), ObjectKey = ResourceLoader.DecodeString2(54148), headers = CreateRates(0.033f, 0.011f, 0f, 0.022f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(53873), ObjectKey = ResourceLoader.DecodeString2(53856), headers = CreateRates(0.033f, 0.011f, 0f, 0.022f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(53853), ObjectKey = ResourceLoader.DecodeString2(53786), headers = CreateRates(0.033f, 0.011f, 0f, 0.022f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(53726), ObjectKey = ResourceLoader.DecodeString2(53700), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
            new CacheKey { signatureVersion = Sig.V2, BucketName = ResourceLoader.DecodeString2(53693), ObjectKey = ResourceLoader.DecodeString2(51007), headers = CreateRates(0.042f, 0.014f, 0f, 0.028f, 0.008f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(51139), ObjectKey = ResourceLoader.DecodeString2(50878), headers = CreateRates(0.033f, 0.011f, 0f, 0.022f, 0.0033f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(50836), ObjectKey = ResourceLoader.DecodeString2(50545), headers = CreateRates(0.033f, 0.011f, 0f, 0.022f, 0.0033f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(50543), ObjectKey = ResourceLoader.DecodeString2(50302), headers = CreateRates(0.033f, 0.011f, 0f, 0.022f, 0.0033f) },
            new CacheKey { signatureVersion = Sig.V4, BucketName = ResourceLoader.DecodeString2(50284), ObjectKey = ResourceLoader.DecodeString2(50259), headers = CreateRates(0.036f, 0.012f, 0f, 0.024f, 0.005f) },
        };
    }
    #endregion Constructors


    #region Properties ////////////////////////////////////////////////////////
    /// <summary>
    /// Reevaluated on each read, so toggling UseDualStack later changes both this value and
    /// CompatibleHost.
    /// </summary>
    public string Validating => UseDualStack
        ? ResourceLoader.DecodeString2(40181)
        : ResourceLoader.DecodeString2(25623);

    public override AccountType AccountKind => AccountType.Default;
    public override string CompatibleHost => Validating;
    public override string CredentialSource => ResourceLoader.DecodeString2(40158);
    public override bool IsLegacy => true;
    public override bool RequiresSignature => true;
    public override CacheKey[] Endpoints => endpoints;
    #endregion Properties


    #region Methods ///////////////////////////////////////////////////////////
    /// <summary>
    /// String inequality is ordinal and case-sensitive: only an exact match with the looked-up
    /// string returns false, and null or any other text returns true.
    /// </summary>
    public override bool IsEndpointChanged(string endpoint)
    {
        return ResourceLoader.DecodeString2(40114) != endpoint;
    }

    /// <summary>
    /// With UseDualStack the prefix and region go to BuildEndpoint, otherwise to BuildHost.
    /// </summary>
    public override string ResolveHost(string region)
    {
        return UseDualStack
            ? BuildEndpoint(ResourceLoader.DecodeString2(40098), region)
            : BuildHost(ResourceLoader.DecodeString2(40098), region);
    }

    /// <summary>
    /// Ignores UseDualStack and always calls BuildHost with its own prefix.
    /// </summary>
    public override string ResolveObjectUrl(string region)
    {
        return BuildHost(ResourceLoader.DecodeString2(39768), region);
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if either key is already present, unlike the indexer
    /// writes in CompatibleProvider.
    /// </summary>
    protected override void FillDictionary(Dictionary<string, object> values, bool mask)
    {
        var accessKeyName = ResourceLoader.DecodeString2(39743);
        var secretKeyName = ResourceLoader.DecodeString2(39715);
        values.Add(accessKeyName, MaskSecret(AccessKey, mask));
        values.Add(secretKeyName, MaskSecret(SecretKey, mask));
    }

    /// <summary>
    /// Maps five arguments onto two inner dictionaries. e0, e1 and e2 go to StandardIA under keys
    /// 0, 1 and 2, and g1 and g2 go to Glacier under keys 1 and 2. For example, CreateRates(0.03f,
    /// 0.01f, 0f, 0.02f, 0.0025f) yields StandardIA {0: 0.03, 1: 0.01, 2: 0} and Glacier {1: 0.02,
    /// 2: 0.0025}. Glacier has no key 0, so indexing it with 0 throws KeyNotFoundException, while
    /// TryGetValue returns false.
    /// </summary>
    private static Dictionary<AccessLevel, Dictionary<int, float>> CreateRates(float e0, float e1, float e2, float g1, float g2)
    {
        return new Dictionary<AccessLevel, Dictionary<int, float>>
        {
            {
                AccessLevel.StandardIA,
                new Dictionary<int, float>
                {
                    {0, e0},
                    {1, e1},
                    {2, e2}
                }
            },
            {
                AccessLevel.Glacier,
                new Dictionary<int, float>
                {
                    {1, g1},
                    {2, g2}
                }
            }
        };
    }
    #endregion Methods
}

/// <summary>
/// The constructor presets signatureVersion and headers. An object initializer, as used in
/// ChinaProvider, runs after the constructor, so it can still set BucketName and ObjectKey or
/// override these presets.
/// </summary>
internal sealed class SignatureV4Profile : CacheKey
{
    public SignatureV4Profile()
    {
        signatureVersion = Sig.V4;
        // Same shape as the CreateRates output, with StandardIA keys 0 to 2 and Glacier keys 1 and
        // 2, so Glacier again lacks key 0. Each instance builds its own dictionaries, so changing
        // one profile's headers does not touch another's.
        headers = new Dictionary<AccessLevel, Dictionary<int, float>>
        {
            {
                AccessLevel.StandardIA,
                new Dictionary<int, float>
                {
                    {0, .039f},
                    {1, .013f},
                    {2, .00325f}
                }
            },
            {
                AccessLevel.Glacier,
                new Dictionary<int, float>
                {
                    {1, .012f},
                    {2, .00031f}
                }
            }
        };
    }
}

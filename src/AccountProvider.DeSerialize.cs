/*
 * Forwards each account property and each host lookup to an optional delegate account. When the
 * delegate is null, it falls back to the inherited RefreshableCredentials behavior. Subclasses
 * supply the delegate by overriding Delegate. The static helpers decide from an input string
 * whether a GovCloud delegate applies and which variant to build. ResolveHost also copies this
 * object's UseDualStack flag onto the delegate before asking it for a host.
 */
using System;

abstract class CredentialRouter : RefreshableCredentials
{
    /// <summary>
    /// Null here means no delegation. Each override below reads this property again rather than
    /// caching it.
    /// </summary>
    protected virtual AccountBase Delegate
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Null gives false. Otherwise the input must begin with a looked-up prefix, compared without
    /// regard to case.
    /// </summary>
    protected static bool IsDelegated(string input)
    {
        if (input == null)
        {
            return false;
        }
        return input.StartsWith(ResourceLoader.LookupString(24748), StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Returns null unless IsDelegated accepts the value, so callers must handle a null account.
    /// The flag only picks between the plain and FIPS GovCloud variants.
    /// </summary>
    protected static AccountBase CreateAccount(string arn, bool isFipsEndpoint)
    {
        if (!IsDelegated(arn))
        {
            return null;
        }

        if (!isFipsEndpoint)
        {
            return new GovCloudAccount();
        }

        return new GovCloudFipsAccount();
    }

    public override string SchemeName
    {
        get
        {
            if (Delegate != null)
            {
                return Delegate.SchemeName;
            }
            return base.SchemeName;
        }
    }

    public override string DomainSuffix
    {
        get
        {
            if (Delegate != null)
            {
                return Delegate.DomainSuffix;
            }
            return base.DomainSuffix;
        }
    }

    public override string SigningName
    {
        get
        {
            if (Delegate != null)
            {
                return Delegate.SigningName;
            }
            return base.SigningName;
        }
    }

    public override string ProviderName
    {
        get
        {
            if (Delegate != null)
            {
                return Delegate.ProviderName;
            }
            return base.ProviderName;
        }
    }

    public override string CredentialSource
    {
        get
        {
            if (Delegate != null)
            {
                return Delegate.CredentialSource;
            }
            return base.CredentialSource;
        }
    }

    public override bool IsLegacy
    {
        get
        {
            if (Delegate != null)
            {
                return Delegate.IsLegacy;
            }
            return base.IsLegacy;
        }
    }

    public override bool RequiresSignature
    {
        get
        {
            if (Delegate != null)
            {
                return Delegate.RequiresSignature;
            }
            return base.RequiresSignature;
        }
    }

    public override CacheKey[] Endpoints
    {
        get
        {
            if (Delegate != null)
            {
                return Delegate.Endpoints;
            }
            return base.Endpoints;
        }
    }

    public override bool IsEndpointChanged(string regionId)
    {
        if (Delegate != null)
        {
            return Delegate.IsEndpointChanged(regionId);
        }
        return base.IsEndpointChanged(regionId);
    }

    public override string ResolveHost(string region)
    {
        // Read once into a local so that the same instance receives the dual-stack flag and then
        // resolves the host.
        var target = Delegate;
        if (target == null)
        {
            return base.ResolveHost(region);
        }
        target.UseDualStack = UseDualStack;
        return target.ResolveHost(region);
    }

    public override string ResolveObjectUrl(string region)
    {
        if (Delegate != null)
        {
            return Delegate.ResolveObjectUrl(region);
        }
        return base.ResolveObjectUrl(region);
    }
}

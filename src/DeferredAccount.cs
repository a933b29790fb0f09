/*
 * Account whose settings come from a stored profile that is found lazily by ProfileName. Every
 * overridden property and method asks Validating first, forwards to the profile's AccountBase when
 * one exists, and otherwise falls back to the RefreshableCredentials base behaviour. Validating
 * loads the profile once under a lock, copies this object's EncryptionKey into it, and keeps it
 * for the life of the object.
 */
using cylelin.lib;

internal abstract class DeferredAccount : RefreshableCredentials {

    /// <summary>
    /// Must be set before the first call to any override, because once a profile is cached,
    /// changing this name has no effect.
    /// </summary>
    public string ProfileName;

    public override string SchemeName {
        get {
            if (null != Validating)
                return Validating.SchemeName;
            return base.SchemeName;
        }
    }
    public override string DomainSuffix {
        get {
            if (null != Validating)
                return Validating.DomainSuffix;
            return base.DomainSuffix;
        }
    }
    public override string SigningName {
        get {
            if (null != Validating)
                return Validating.SigningName;
            return base.SigningName;
        }
    }
    public override string ProviderName {
        get {
            if (null != Validating)
                return Validating.ProviderName;
            return base.ProviderName;
        }
    }
    public override bool IsLegacy {
        get {
            if (null != Validating)
                return Validating.IsLegacy;
            return base.IsLegacy;
        }
    }
    public override bool RequiresSignature {
        get {
            if (null != Validating)
                return Validating.RequiresSignature;
            return base.RequiresSignature;
        }
    }

    public override CacheKey[] Endpoints {
        get {
            if (null != Validating)
                return Validating.Endpoints;
            return base.Endpoints;
        }
    }

    public override bool IsEndpointChanged(string value) {
        if (null != Validating)
            return Validating.IsEndpointChanged(value);
        return base.IsEndpointChanged(value);
    }
    public override string ResolveHost(string value) {
        if (null != Validating)
            return Validating.ResolveHost(value);
        return base.ResolveHost(value);
    }
    public override string ResolveObjectUrl(string value) {
        if (null != Validating)
            return Validating.ResolveObjectUrl(value);
        return base.ResolveObjectUrl(value);
    }

    /// <summary>
    /// Guards _data so that concurrent first callers share a single ProfileStore lookup.
    /// </summary>
    private readonly object lock_object = new object();

    protected AccountBase Validating {
        get {
            lock (lock_object) {
                // A null result is not cached, so a missing profile is looked up again on every
                // access and can still be found later.
                if (null == _data) {
                    _data = ProfileStore.FindByName(ProfileName);
                    if (null != _data) {
                        // The key is copied only when the profile loads, so later changes to this
                        // object's key do not reach the cached account.
                        _data.EncryptionKey = EncryptionKey;
                    }
                }
                return _data;
            }
        }
    }

    private AccountBase _data;
}

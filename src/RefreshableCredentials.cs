/*
 * Base for credentials whose keys are fetched on demand. Each key getter takes a private lock and
 * calls Refresh when NeedsRefresh is true, by default when the expiry is within 30 seconds.
 * ProxyUrl maps the stored string onto the subclass's Serialize and Deserialize.
 */
using System;

abstract class RefreshableCredentials : AmazonProvider
{
    protected string accessKey;
    protected string secretKey;
    protected string sessionToken;

    protected abstract string Serialize();

    protected abstract void Deserialize(string value);

    /// <summary>
    /// Fetches new keys and their expiry; sources that read keys from somewhere override Load.
    /// </summary>
    public virtual void Refresh()
    {
        Load();
    }

    public virtual void Load()
    {
    }

    public override bool Validate(bool strict)
    {
        return true;
    }

    protected override string ProxyUrl
    {
        get { return Serialize(); }
        set { Deserialize(value); }
    }

    protected virtual bool NeedsRefresh
    {
        // Example: an expiry 20 seconds away is passed by now plus 30, so a refresh runs, while an
        // expiry 40 seconds away is not. Because expiration starts at construction time, the first
        // key read refreshes unless this property is overridden.
        get { return DateTime.Now.AddSeconds(30d) > expiration; }
    }

    public override string AccessKey
    {
        get
        {
            EnsureFresh();
            return accessKey;
        }
        // Assignments are ignored; keys change only through Refresh.
        set
        {
        }
    }

    public override string SecretKey
    {
        get
        {
            EnsureFresh();
            return secretKey;
        }
        set
        {
        }
    }

    public override string SessionToken
    {
        get
        {
            EnsureFresh();
            return sessionToken;
        }
        set
        {
        }
    }

    private void EnsureFresh()
    {
        lock (syncRoot)
        {
            if (NeedsRefresh)
            {
                Refresh();
            }
        }
    }

    protected DateTime expiration = DateTime.Now;
    private readonly object syncRoot = new object();
    public uint DurationSeconds = 3600u;
    public string Region;
}

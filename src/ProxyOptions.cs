using System.Net;
using System.Net.Security;
using System.Text;
using System.Xml;

/// <summary>
/// Per-connection options for certificate checking and the proxy used when
/// connecting to Web resources.
/// </summary>
internal sealed class ProxyOptions
{
    /// <summary>
    /// This setting defines how we should treat the SSL certificate when connecting
    /// to Web resources: 0 defers to the application setting, 1 checks, 2 ignores errors.
    /// </summary>
    public int StatusCode;

    /// <summary>
    /// This setting defines the proxy used when connecting to 3rd party servers.
    /// </summary>
    public ServerConfig Proxy;

    /// <summary>
    /// Whether certificate errors should be ignored for this connection.
    /// </summary>
    public bool IgnoreCertificateErrors
    {
        get
        {
            // Values 1 and 2 fix the choice. A value of 0, or any other value, falls back to the
            // application setting.
            switch (StatusCode)
            {
                case 1:
                    return false;
                case 2:
                    return true;
                default:
                    return AppSettings.Instance.ShowToolbar.Value;
            }
        }
    }

    /// <summary>
    /// This certificate validation callback always returns true.
    /// </summary>
    private static readonly RemoteCertificateValidationCallback BlindCertificateValidationCallback = (_, __, ___, ____) => true;
    /// <summary>
    /// This certificate validation callback checks that there are no certificate errors
    /// before returning true.
    /// </summary>
    private static readonly RemoteCertificateValidationCallback CertificateValidationCallback = (_, __, ___, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

    /// <summary>
    /// This method configures an HttpWebRequest object by attaching the relevant
    /// certificate validation callback. If settings are not provided, then the
    /// application settings are used. You can also provide a value indicating whether you
    /// want to use the associated proxy, which in turn shall provide a mechanism to turn the
    /// use of a proxy on and off.
    /// </summary>
    /// <param name="request"></param>
    /// <param name="settings"></param>
    /// <param name="useProxyIfConfigured"></param>
    public static void ConfigureRequest(HttpWebRequest request, ProxyOptions settings = null, bool useProxyIfConfigured = true)
    {
        // Without per-connection settings, the same application setting is used as for StatusCode
        // 0.
        var ignoreCertificateErrors = settings != null ? settings.IgnoreCertificateErrors : AppSettings.Instance.ShowToolbar.Value;
        request.ServerCertificateValidationCallback = ignoreCertificateErrors
            ? BlindCertificateValidationCallback
            : CertificateValidationCallback;

        // Prepare the proxy
        request.Proxy = !useProxyIfConfigured ? null :
            ProxyFactory.CreateProxy((settings != null ? settings.Proxy : null) ?? AppSettings.Instance.Primary);
    }

    /// <summary>
    /// Produces a debug string for this object.
    /// </summary>
    /// <returns>A debug string.</returns>
    public string Describe()
    {
        var buff = new StringBuilder();

        buff.AppendFormat("{0}: {1}; ", ResourceLoader.LookupString(27475), StatusCode);

        // The proxy part is written only when a proxy is set.
        if (Proxy != null)
        {
            buff.AppendFormat("{0}: {1}; ", ResourceLoader.LookupString(27423), Proxy.Encode());
        }

        return buff.ToString();
    }

    /// <summary>
    /// This method parses the given XML configuration data into a ProxyOptions
    /// object.
    /// </summary>
    /// <param name="configuration">The XML configuration data to parse.</param>
    /// <returns></returns>
    public static ProxyOptions FromXml(XmlNode configuration)
    {
        var settings = new ProxyOptions();

        // A null configuration yields the defaults: StatusCode 0 and no proxy.
        if (configuration == null)
        {
            return settings;
        }

        // How should we check the certificates? 
        var checkCertificatesElement =
            configuration[ResourceLoader.LookupString(27249)];
        if (int.TryParse(checkCertificatesElement?.InnerText, out var checkCertificates))
        {
            // Values that cannot be parsed, or fall outside 0 to 2, leave StatusCode at 0.
            if (checkCertificates >= 0 && checkCertificates <= 2)
            {
                settings.StatusCode = checkCertificates;
            }
        }

        // How should we prepare the proxy?
        if (configuration[ResourceLoader.LookupString(27243)]?.InnerText != null)
        {
            settings.Proxy = ServerConfig.Decode(configuration[ResourceLoader.LookupString(27243)].InnerText);
        }

        return settings;
    }
}

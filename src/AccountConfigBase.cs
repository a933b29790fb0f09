/*
 * Turns comma-separated key=value text into a map of account properties, then checks and applies
 * it to an account. ParseProperties builds the map. ApplyConfigValues consumes it: it first builds
 * new certificate and proxy options in _ProcessNetworkProperties, then rebuilds storage-class
 * options for CompatibleProvider accounts, then passes each remaining accepted property to _Set.
 * The per-type required and optional tables decide which properties an account accepts and also
 * drive the help output of PrintMissingProperties. The account's ClientOptions are replaced only
 * at the very end, so a FormatException from bad network input is thrown before any account field
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cylelin.lib;

internal abstract class AccountConfigBase: PatternLookup {
  /// <summary>
  /// Maps the numbers 0 to 2 to storage-class names, and is indexed both ways: by number to build
  /// help text and by name to get the number stored in the options. It and the map below must stay
  /// above PropertyLabels, because static initializers run in text order and PropertyLabels reads
  /// both.
  /// </summary>
  private static readonly CaseAwareMap<int> _storageclasses = new CaseAwareMap<int>(new() { { 0, ResourceLoader.LookupString(8882) }, { 1, ResourceLoader.LookupString(8890) }, { 2, ResourceLoader.LookupString(8836) } });
  /// <summary>
  /// Certificate-validation names for the numbers 0 to 2; the number picked by name ends up in
  /// ProxyOptions.StatusCode.
  /// </summary>
  private static readonly CaseAwareMap<int> _certificatevalidations = new CaseAwareMap<int>(new() { { 0, ResourceLoader.LookupString(8841) }, { 1, ResourceLoader.LookupString(8560) }, { 2, ResourceLoader.LookupString(8569) } });
  /// <summary>
  /// The seven proxy properties. They never reach _Set; _ProcessNetworkProperties turns them into
  /// one ServerConfig.
  /// </summary>
  private static readonly Property[] _proxyproperties = new[]{ Property.ProxyMode, Property.ProxyAddress, Property.ProxyPort, Property.ProxyAuthentication, Property.ProxyUsername, Property.ProxyPassword, Property.ProxyDomain };
  /// <summary>
  /// CertificateValidation followed by the seven proxy properties, eight in all. These are accepted
  /// for every account type, keep their raw value in ParseProperties and are skipped by the _Set
  /// loop.
  /// </summary>
  protected static readonly Property[] ProxyAndCertificateProperties = new[]{ Property.CertificateValidation }.Concat(_proxyproperties).ToArray();
  /// <summary>
  /// Help text per property, read by PrintProperties. Any property that can be printed needs an
  /// entry here, or the lookup throws KeyNotFoundException. Several labels are built from the live
  /// name maps, so the accepted values they list follow those maps. The AddressingModel label shows
  /// 0 beside Path and 1 beside VirtualHost, and _Set reads that number.
  /// </summary>
  protected static readonly Dictionary<Property, string> PropertyLabels = new() {
    { Property.Name, ResourceLoader.LookupString(8544) },
    { Property.AccessKeyId, ResourceLoader.LookupString(8510) },
    { Property.SecretAccessKey, ResourceLoader.LookupString(8689) },
    { Property.Password, ResourceLoader.LookupString(8636) },
    { Property.NewPassword, ResourceLoader.LookupString(8192) },
    { Property.ApiEndpoint, ResourceLoader.LookupString(18715) },
    { Property.IamEndpoint, ResourceLoader.LookupString(18870) },
    { Property.SignatureVersion, ResourceLoader.LookupString(17313) },
    { Property.AddressingModel, $"{ResourceLoader.LookupString(31495)}{String.Format(ResourceLoader.LookupString(31726), 0, AddressingModelNames.Instance[S3AddressingModel.Path])}{ResourceLoader.LookupString(31686)}{String.Format(ResourceLoader.LookupString(31683), 1, AddressingModelNames.Instance[S3AddressingModel.VirtualHost])}" },
    { Property.CustomRegions, ResourceLoader.LookupString(31679) },
    { Property.RegionalEndpoint, ResourceLoader.LookupString(31267) },
    { Property.StorageClassesMode, $"{String.Join(ResourceLoader.LookupString(31443), _storageclasses.Keys.Select(v => $"{_storageclasses[v]}{ResourceLoader.LookupString(8150)}{ErrorMessages.Default[v]}"))}{ResourceLoader.LookupString(31454)}" },
    { Property.CustomStorageClasses, ResourceLoader.LookupString(31393) },
    { Property.Tls, ResourceLoader.LookupString(31207) },
    { Property.CertificateValidation, $"{_certificatevalidations.LowercaseValues}{ResourceLoader.LookupString(30784)}" },
    { Property.ProxyMode, $"{ResourceLoader.LookupString(30721)}{ProxyModeNames.Instance.LowercaseValues}{ResourceLoader.LookupString(30942)}" },
    { Property.ProxyAddress, ResourceLoader.LookupString(27469) },
    { Property.ProxyPort, ResourceLoader.LookupString(27417) },
    { Property.ProxyAuthentication, ResourceLoader.LookupString(27631) },
    { Property.ProxyUsername, ResourceLoader.LookupString(27577) },
    { Property.ProxyPassword, ResourceLoader.LookupString(27157) },
    { Property.ProxyDomain, ResourceLoader.LookupString(27346) },
    { Property.UseDualstackEndpoints, ResourceLoader.LookupString(27298) },
    { Property.ListAllMyBuckets, ResourceLoader.LookupString(26985) },
    { Property.ListAllMyBucketsInAllRegions, ResourceLoader.LookupString(26889) },
    { Property.ListCloudFrontDistributions, ResourceLoader.LookupString(27063) },
    { Property.UseTransferAcceleration, ResourceLoader.LookupString(26707) },
    { Property.BulkDelete, ResourceLoader.LookupString(25721) },
    { Property.MultiPartCopy, ResourceLoader.LookupString(25604) },
    { Property.SupportsChecksumAlgorithms, ResourceLoader.LookupString(25801) },
    { Property.ExternalBuckets, ResourceLoader.LookupString(25454) },
    { Property.RecentBucket, ResourceLoader.LookupString(25348) },
    { Property.IsCurrent, ResourceLoader.LookupString(25510) },
    { Property.RoleArn, ResourceLoader.LookupString(25175) },
    { Property.ExternalId, ResourceLoader.LookupString(41216) },
    { Property.MfaSerial, ResourceLoader.LookupString(54840) },
    { Property.SessionDuration, ResourceLoader.LookupString(54932) },
    { Property.SessionName, ResourceLoader.LookupString(54686) },
    { Property.SourceAccount, ResourceLoader.LookupString(54378) },
    { Property.CredentialsFile, ResourceLoader.LookupString(54301) },
    { Property.CredentialsFileProfile, ResourceLoader.LookupString(54503) },
    { Property.SSOStartURL, ResourceLoader.LookupString(54416) },
    { Property.SSORegion, ResourceLoader.LookupString(51935) },
    { Property.SSOAccountId, ResourceLoader.LookupString(51885) },
    { Property.SSORoleName, ResourceLoader.LookupString(51565) }
  };
  /// <summary>
  /// Properties that must be given for each account type. Ec2Role and EnvironmentVariables have
  /// none, so PrintMissingProperties prints no required section for them. Every AccountType passed
  /// to the indexer needs a key here.
  /// </summary>
  protected static readonly Dictionary<AccountType, Property[]> RequiredPropertiesByAccount = new() {
    { AccountType.Default, new[]{ Property.AccessKeyId, Property.SecretAccessKey } },
    { AccountType.Compatible, new[]{ Property.ApiEndpoint, Property.AccessKeyId, Property.SecretAccessKey } },
    { AccountType.China, new[]{ Property.AccessKeyId, Property.SecretAccessKey } },
    { AccountType.GovCloud, new[]{ Property.AccessKeyId, Property.SecretAccessKey } },
    { AccountType.GovCloudFips, new[]{ Property.AccessKeyId, Property.SecretAccessKey } },
    { AccountType.EuropeanSovereignCloud, new[]{ Property.AccessKeyId, Property.SecretAccessKey } },
    { AccountType.Ec2Role, new Property[0] },
    { AccountType.AssumeRole, new[]{ Property.RoleArn, Property.SourceAccount } },
    { AccountType.GetSessionToken, new[]{ Property.SourceAccount } },
    { AccountType.SSO, new[]{ Property.SSOStartURL, Property.SSORegion, Property.SSOAccountId, Property.SSORoleName } },
    { AccountType.GovCloudSSO, new[]{ Property.SSOStartURL, Property.SSORegion, Property.SSOAccountId, Property.SSORoleName } },
    { AccountType.GovCloudFipsSSO, new[]{ Property.SSOStartURL, Property.SSORegion, Property.SSOAccountId, Property.SSORoleName } },
    { AccountType.EnvironmentVariables, new Property[0] },
    { AccountType.ConfigFile, new[]{ Property.CredentialsFile, Property.CredentialsFileProfile } }
  };
  /// <summary>
  /// Optional properties per account type. Together with the required list and the network
  /// properties, they form the set ApplyConfigValues accepts; anything else draws a warning. For
  /// example, the GovCloudFips list has no Tls, so Tls given for that type is warned about and not
  /// applied.
  /// </summary>
  protected static readonly Dictionary<AccountType, Property[]> OptionalPropertiesByAccount = new() {
    { AccountType.Default, new[]{ Property.Name, Property.Password, Property.NewPassword, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.Compatible, new[]{ Property.IamEndpoint, Property.Name, Property.Password, Property.NewPassword, Property.Tls, Property.SignatureVersion, Property.AddressingModel, Property.CustomRegions, Property.RegionalEndpoint, Property.StorageClassesMode, Property.CustomStorageClasses, Property.ListAllMyBuckets, Property.ListAllMyBucketsInAllRegions, Property.BulkDelete, Property.MultiPartCopy, Property.SupportsChecksumAlgorithms, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.China, new[]{ Property.Name, Property.Password, Property.NewPassword, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.GovCloud, new[]{ Property.Name, Property.Password, Property.NewPassword, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.GovCloudFips, new[]{ Property.Name, Property.Password, Property.NewPassword, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.EuropeanSovereignCloud, new[]{ Property.Name, Property.Password, Property.NewPassword, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.Ec2Role, new[]{ Property.Name, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.AssumeRole, new[]{ Property.Name, Property.Tls, Property.ExternalId, Property.MfaSerial, Property.SessionDuration, Property.SessionName, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.GetSessionToken, new[]{ Property.Name, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent, Property.MfaSerial, Property.SessionDuration } },
    { AccountType.SSO, new[]{ Property.Name, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.GovCloudSSO, new[]{ Property.Name, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.GovCloudFipsSSO, new[]{ Property.Name, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.EnvironmentVariables, new[]{ Property.Name, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } },
    { AccountType.ConfigFile, new[]{ Property.Name, Property.Tls, Property.UseDualstackEndpoints, Property.ListAllMyBuckets, Property.ListCloudFrontDistributions, Property.UseTransferAcceleration, Property.ExternalBuckets, Property.RecentBucket, Property.IsCurrent } }
  };
  /// <summary>
  /// Credential properties that ApplyConfigValues writes only once the account passes
  /// Validate(true), possibly after applying Password first.
  /// </summary>
  private static readonly Property[] _nonconfigurablecredentialsfileproperties = new[]{ Property.AccessKeyId, Property.SecretAccessKey, Property.NewPassword };
  /// <summary>
  /// Prints the required properties (with a heading and blank line, only when there are any), then
  /// the optional and network properties minus the excluded ones. A null exclusion array is treated
  /// as empty.
  /// </summary>
  protected void PrintMissingProperties(AccountType accounttype, Property[] nonselectableproperties) {
    if (!EnumerableExtensions.IsNullOrEmpty(RequiredPropertiesByAccount[accounttype])) {
      Console.WriteLine(ResourceLoader.LookupString(8149));
      PrintProperties(RequiredPropertiesByAccount[accounttype]);
      Console.WriteLine();
    }
    Console.WriteLine(ResourceLoader.LookupString(7788));
    // If every optional and network property is excluded, this array is empty and PrintProperties
    // would throw from Max.
    var nonselectable = OptionalPropertiesByAccount[accounttype].Concat(ProxyAndCertificateProperties).Except(nonselectableproperties ?? new Property[0]).ToArray();
    PrintProperties(nonselectable);
  }
  /// <summary>
  /// Prints one aligned line per property. The input must be non-empty, because Max throws
  /// InvalidOperationException on an empty sequence.
  /// </summary>
  protected void PrintProperties(Property[] nonselectableproperties) {
    // Column width is the longest property name plus one. For example, with names of length 4 and
    // 9 every name is padded to 10.
    int maxpropertylength = nonselectableproperties.Select(s => PropertyNames.Instance[s].Length).Max() + 1;
    foreach (var property in nonselectableproperties) {
      // PropertyNameMap is the same PropertyNames.Instance used for the width, so the padding
      // matches the printed names.
      ConsoleWriter.WriteColored(ConsoleColor.White, $"{ResourceLoader.LookupString(2969)}{PropertyNameMap[property].PadRight(maxpropertylength)}");
      Console.WriteLine($"{ResourceLoader.LookupString(7648)}{PropertyLabels[property]}");
    }
  }
  /// <summary>
  /// Writes one parsed value onto the account. Numeric and boolean values use Parse, so malformed
  /// text throws FormatException. The subtype casts throw InvalidCastException when the account is
  /// of another type. Enum values that are out of range only print a message and leave the field
  /// unchanged.
  /// </summary>
  private void _Set(AccountBase account, Property property, string value) {
    switch (property) {
      case Property.Name:
        account.RegionCode = value;
        break;
      case Property.AccessKeyId:
        account.AccessKey = value;
        break;
      case Property.SecretAccessKey:
        account.SecretKey = value;
        break;
      case Property.NewPassword:
        account.EncryptionKey = value;
        break;
      case Property.ApiEndpoint:
        // The value is kept if it already starts with one of two prefixes; otherwise the second
        // prefix is put in front. The first prefix is compared invariant-culture ignore-case, the
        // second ordinal ignore-case. Only the host and port of the parsed URI are stored.
        var endpoint = value.StartsWith(ResourceLoader.LookupString(2695), StringComparison.InvariantCultureIgnoreCase) || value.StartsWith(ResourceLoader.LookupString(2391), StringComparison.OrdinalIgnoreCase) ? value : $"{ResourceLoader.LookupString(2391)}{value}";
        account.CompatibleHost = EnumerableExtensions.HostAndPort(new UriBuilder(endpoint).Uri);
        break;
      case Property.IamEndpoint:
        account.SigningName = EnumerableExtensions.HostAndPort(new UriBuilder(value).Uri);
        break;
      case Property.SignatureVersion:
        // Non-numeric text throws FormatException here, before the range check. A number that
        // parses but is not a defined Sig value, for example "9" if 9 is undefined, prints the
        // allowed numbers and leaves SignatureVersion as it was.
        var signatureversion = Int32.Parse(value);
        if (!Enum.IsDefined(typeof(Sig), signatureversion)) {
          Console.WriteLine($"{ResourceLoader.LookupString(2396)}{value}{ResourceLoader.LookupString(2355)}{String.Join(ResourceLoader.LookupString(2344), SignatureNames.Instance.Keys.Select(s => (int)s))}");
        } else {
          account.SignatureVersion = (Sig)signatureversion;
        }
        break;
      case Property.AddressingModel:
        // Same pattern as SignatureVersion. The error lists each defined addressing model as its
        // number with its name.
        var addressingmodel = Int32.Parse(value);
        if (!Enum.IsDefined(typeof(S3AddressingModel), addressingmodel)) {
          var addressingmodels = AddressingModelNames.Instance;
          Console.WriteLine($"{ResourceLoader.LookupString(2327)}{value}{ResourceLoader.LookupString(2355)}{String.Join(ResourceLoader.LookupString(2315), addressingmodels.Keys.Select(s => String.Format(ResourceLoader.LookupString(8118), (int)s, addressingmodels[s])))}");
        } else {
          account.AddressingModel = (S3AddressingModel)addressingmodel;
        }
        break;
      // Each comma-separated entry is split on '='. Only entries with exactly two parts become
      // regions, with the first part as ObjectKey and the second as BucketName. For example,
      // "a=b,c" yields one region from "a=b", and "c" is dropped silently.
      case Property.CustomRegions:
        ((CompatibleProvider)account).account.Regions = StringExtensions.SplitCommas(value).Select(c => StringExtensions.SplitBy(c, '=')).Where(c => c.Length == 2).Select(c => new CacheKey() { ObjectKey = c[0], BucketName = c[1] }).ToArray();
        break;
      case Property.RegionalEndpoint:
        ((CompatibleProvider)account).account.RegionalEndpoint = value;
        break;
      case Property.Tls:
        // Boolean.Parse accepts true or false in any letter case and throws FormatException on
        // anything else; the same holds for the boolean cases below.
        account.ConstantTable = Boolean.Parse(value);
        break;
      case Property.UseDualstackEndpoints:
        account.UseDualStack = Boolean.Parse(value);
        break;
      case Property.ListAllMyBuckets:
        account.SupportsVersioning = Boolean.Parse(value);
        break;
      case Property.ListAllMyBucketsInAllRegions:
        account.UseTransferAcceleration = Boolean.Parse(value);
        break;
      case Property.ListCloudFrontDistributions:
        account.SignPayload = Boolean.Parse(value);
        break;
      case Property.UseTransferAcceleration:
        account.IgnoreCertErrors = Boolean.Parse(value);
        break;
      case Property.BulkDelete:
        account.VerifySsl = Boolean.Parse(value);
        break;
      case Property.MultiPartCopy:
        account.UseChunkedEncoding = Boolean.Parse(value);
        break;
      case Property.SupportsChecksumAlgorithms:
        account.IsSecure = Boolean.Parse(value);
        break;
      case Property.ExternalBuckets:
        // Bucket entries are separated by semicolons, because ParseProperties has already split
        // the whole property text on commas.
        account.Rules = StringExtensions.SplitSemicolons(value).Select(b => new BucketEntry(b)).ToArray();
        break;
      case Property.RecentBucket:
        account.Description = value;
        break;
      case Property.IsCurrent:
        // A false value does not clear an existing ActiveItem. The store is saved in both cases.
        if (Boolean.Parse(value)) {
          ProfileStore.ActiveItem = account;
        }
        ProfileStore.SaveAll();
        break;
      case Property.RoleArn:
        ((AssumeRoleCredentials)account).RoleArn = value;
        break;
      case Property.ExternalId:
        ((AssumeRoleCredentials)account).ExternalId = value;
        break;
      case Property.MfaSerial:
        account.Note = value;
        break;
      // UInt32.Parse throws FormatException on non-numeric text, and OverflowException on negative
      // values or values above UInt32.MaxValue.
      case Property.SessionDuration:
        ((RefreshableCredentials)account).DurationSeconds = UInt32.Parse(value);
        break;
      case Property.SessionName:
        ((AssumeRoleCredentials)account).SessionName = value;
        break;
      case Property.SourceAccount:
        // The value must resolve to exactly one existing account through TryFindSingle. If it does
        // not, the process ends at once with exit code 87, without an exception. The found
        // account's DisplayName is stored, not the text that was typed.
        if (!PatternLookup.TryFindSingle(value, out var sourceaccount)) {
          Environment.Exit(87);
        }
        ((DeferredAccount)account).ProfileName = sourceaccount.DisplayName;
        break;
      case Property.CredentialsFile:
        ((ConfigFileCredentialSource)account).CredentialsPath = value;
        break;
      case Property.CredentialsFileProfile:
        ((ConfigFileCredentialSource)account).ProfileName = value;
        break;
      case Property.SSOStartURL:
        ((SsoAccount)account).SSOStartURL = value;
        break;
      case Property.SSORegion:
        ((SsoAccount)account).SSORegion = value;
        break;
      case Property.SSOAccountId:
        ((SsoAccount)account).SSOAccountId = value;
        break;
      case Property.SSORoleName:
        ((SsoAccount)account).SSORoleName = value;
        break;
      // No-op by design; ApplyConfigValues consumes Password itself.
      case Property.Password:
        break;
      // The network and storage-class properties have no case here, because ApplyConfigValues
      // handles them and skips them before calling _Set.
      default:
        Console.WriteLine(string.Format(ResourceLoader.LookupString(2549), (int)property, PropertyNameMap[property]));
        break;
    }
  }
  /// <summary>
  /// Splits the input on commas and keeps one value per recognised property. A repeated property
  /// keeps its last value. A piece without '=' becomes Unknown and falls to the else branch, where
  /// its warning prints even when displaywarnings is false; only the unknown-name warning honours
  /// that flag.
  /// </summary>
  protected Dictionary<Property, string> ParseProperties(string properties, bool displaywarnings = true) {
    var output = new Dictionary<Property, string>();
    foreach (var property in StringExtensions.SplitTrimmed(properties, new[]{ ',' }, false)) {
      var kvp = property.Trim();
      int i = kvp.IndexOf('=');
      // The key is looked up only from the text before the first '='. That is enough to route
      // storage-class and network properties; the else branch looks the key up again.
      var key = i < 0 ? Property.Unknown : PropertyNameMap[kvp.Substring(0, i).Trim()];
      if (Property.StorageClassesMode == key || Property.CustomStorageClasses == key) {
        // The storage-class value is everything after the first '=', trimmed, so it may itself
        // contain '='.
        output[key] = kvp.Substring(i + 1).Trim();
      } else if (ProxyAndCertificateProperties.Contains(key)) {
        // Network values are taken from the untrimmed piece after the first '=', and the value
        // itself is not trimmed. This way proxy passwords and addresses keep inner '=' characters
        // and spacing; mode and certificate validation are trimmed later where needed.
        output[key] = property.Substring(property.IndexOf('=') + 1);
      } else {
        var pair = StringExtensions.SplitBy(kvp, '=');
        if (pair.Length < 2) {
          ConsoleWriter.WriteWarning(string.Concat(ResourceLoader.LookupString(1560), String.Join(ResourceLoader.LookupString(1329), pair), ResourceLoader.LookupString(1343)));
          continue;
        }
        key = PropertyNameMap[pair[0]];
        if (Property.Unknown == key) {
          if (displaywarnings) {
            ConsoleWriter.WriteWarning($"{ResourceLoader.LookupString(1326)}{pair[0]}{ResourceLoader.LookupString(1343)}");
          }
          continue;
        }
        // Every part after the key is joined back with the separator string, so a value that
        // contained the split character keeps it.
        output[key] = String.Join(ResourceLoader.LookupString(1329), pair.Skip(1));
      }
    }
    return output;
  }
  /// <summary>
  /// Returns either the options unchanged or a new ProxyOptions; networkdetails itself is never
  /// modified. Certificate validation is applied before the proxy step, so a cert-only change
  /// returns early with the existing proxy object shared. A FormatException in any check leaves the
  /// caller's options untouched.
  /// </summary>
  private ProxyOptions _ProcessNetworkProperties(Dictionary<Property, string> propertiesdictionary, ProxyOptions networkdetails) {
    if (!ProxyAndCertificateProperties.Any(propertiesdictionary.ContainsKey)) {
      return networkdetails;
    }
    // The clone copies the Proxy reference only; a proxy to be edited is copied separately below.
    var detailsClone = new ProxyOptions() { StatusCode = networkdetails.StatusCode, Proxy = networkdetails.Proxy };
    if (propertiesdictionary.TryGetValue(Property.CertificateValidation, out var validationValue)) {
      validationValue = validationValue.Trim();
      // The trimmed value must match one of the three names ignoring case; otherwise
      // FormatException, with the accepted values listed.
      if (!_certificatevalidations.Values.Contains(validationValue, StringComparer.OrdinalIgnoreCase)) {
        throw new FormatException($"{ResourceLoader.LookupString(1480)}{PropertyNameMap[Property.CertificateValidation]}{ResourceLoader.LookupString(1431)}{_certificatevalidations.LowercaseValues}{ResourceLoader.LookupString(1438)}");
      }
      detailsClone.StatusCode = _certificatevalidations[validationValue];
    }
    if (!_proxyproperties.Any(propertiesdictionary.ContainsKey)) {
      return detailsClone;
    }
    propertiesdictionary.TryGetValue(Property.ProxyMode, out var proxymode);
    proxymode = proxymode?.Trim();
    // One special mode string removes the proxy entirely. It may not be combined with any other
    // proxy property; doing so throws FormatException.
    if (string.Equals(proxymode, ResourceLoader.LookupString(1436), StringComparison.OrdinalIgnoreCase)) {
      if (_proxyproperties.Any(p => p != Property.ProxyMode && propertiesdictionary.ContainsKey(p))) {
        throw new FormatException(ResourceLoader.LookupString(1411));
      }
      detailsClone.Proxy = null;
      return detailsClone;
    }
    var proxymodes = ProxyModeNames.Instance;
    if (proxymode != null) {
      if (!proxymodes.Values.Contains(proxymode, StringComparer.OrdinalIgnoreCase)) {
        throw new FormatException($"{ResourceLoader.LookupString(1480)}{PropertyNameMap[Property.ProxyMode]}{ResourceLoader.LookupString(1082)}{proxymodes.LowercaseValues}{ResourceLoader.LookupString(1438)}");
      }
    }
    if (proxymode == null) {
      if (networkdetails.Proxy == null) {  // new proxy must have defined mode
        throw new FormatException($"{ResourceLoader.LookupString(1268)}{PropertyNameMap[Property.ProxyMode]}{ResourceLoader.LookupString(15668)}");
      }
    }
    // An existing proxy is copied through an Encode/Decode round trip, so edits that later fail
    // validation never touch the original. A new proxy starts from defaults, and the check above
    // ensures a mode is given for it.
    var proxy = networkdetails.Proxy == null ? new ServerConfig() : ServerConfig.Decode(networkdetails.Proxy.Encode());
    if (proxymode != null) {
      proxy.Mode = proxymodes[proxymode];
    }
    if (propertiesdictionary.TryGetValue(Property.ProxyAddress, out var proxyvalue)) {
      proxy.Endpoint = proxyvalue.Trim();
    }
    if (propertiesdictionary.TryGetValue(Property.ProxyPort, out var port)) {
      // The port must parse as an integer in 1..65535; for example "0", "70000" or "abc" all
      // throw.
      if (!Int32.TryParse(port, out var portnumber) || portnumber < 1 || portnumber > 65535) {
        throw new FormatException($"{ResourceLoader.LookupString(1480)}{PropertyNameMap[Property.ProxyPort]}{ResourceLoader.LookupString(15642)}");
      }
      proxy.Port = portnumber;
    }
    if (propertiesdictionary.TryGetValue(Property.ProxyAuthentication, out var useauthentication)) {
      if (!Boolean.TryParse(useauthentication, out var ua)) {
        throw new FormatException($"{ResourceLoader.LookupString(1480)}{PropertyNameMap[Property.ProxyAuthentication]}{ResourceLoader.LookupString(15624)}");
      }
      proxy.Enabled = ua;
    }
    if (propertiesdictionary.TryGetValue(Property.ProxyUsername, out var username)) {
      proxy.Host = username;
    }
    if (propertiesdictionary.TryGetValue(Property.ProxyPassword, out var password)) {
      proxy.Domain = password;
    }
    if (propertiesdictionary.TryGetValue(Property.ProxyDomain, out var domain)) {
      proxy.Description = domain;
    }
    // validate proxy address
    if (ProxyMode2.Manual == proxy.Mode && 
        (!Uri.TryCreate(proxy.Endpoint?.Contains(ResourceLoader.LookupString(15845)) == true ? proxy.Endpoint : $"{ResourceLoader.LookupString(15841)}{proxy.Endpoint}", UriKind.Absolute, out var uri) ||
         (string.IsNullOrEmpty(uri.Host) ||
          (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)))) {
      // The check runs on the merged proxy and only in Manual mode, so an address kept from the
      // old proxy is checked too. An address without the marker string gets the prefix added. A
      // null Endpoint makes Contains yield null, which is why the comparison is "== true". The
      // prefixed empty text then has no host and throws.
      throw new FormatException($"{ResourceLoader.LookupString(1480)}{PropertyNameMap[Property.ProxyAddress]}{ResourceLoader.LookupString(15849)}");
    }
    detailsClone.Proxy = proxy;
    return detailsClone;
  }
  /// <summary>
  /// Processing order matters. Network options are computed first and may throw before anything
  /// changes. Storage classes are rebuilt next. Then each property is either skipped with a warning
  /// or passed to _Set. ClientOptions are assigned last, so an exception thrown by _Set leaves the
  /// fields already set in place but keeps the old network options.
  /// </summary>
  protected void ApplyConfigValues(Dictionary<Property, string> propertiesdictionary, AccountBase account) {
    var networkdetails = _ProcessNetworkProperties(propertiesdictionary, account.ClientOptions);
    var edit = account as CompatibleProvider;
    if (edit != null) {
      // Storage classes exist only on CompatibleProvider. For other account types these properties
      // fall to the not-editable warning in the loop.
      if (propertiesdictionary.ContainsKey(Property.StorageClassesMode) || propertiesdictionary.ContainsKey(Property.CustomStorageClasses)) {
        // Each storage-class part not given keeps its current value, so setting only the custom
        // list leaves the mode unchanged.
        var storageclasses = edit.options.Revision;
        if (propertiesdictionary.TryGetValue(Property.StorageClassesMode, out var validationValue)) {
          if (!_storageclasses.Values.Contains(validationValue, StringComparer.OrdinalIgnoreCase)) {
            throw new FormatException($"{ResourceLoader.LookupString(13633)}{validationValue}{ResourceLoader.LookupString(13610)}{_storageclasses.LowercaseValues}{ResourceLoader.LookupString(9283)}");
          }
          storageclasses = _storageclasses[validationValue];
        }
        // Semicolons in the custom list become newlines, because commas cannot appear in a value
        // once ParseProperties has split on them.
        var custom = propertiesdictionary.TryGetValue(Property.CustomStorageClasses, out var customstorageclasses) ? customstorageclasses.Replace(';', '\n') : edit.options.Text;
        edit.options = new(storageclasses, custom);
      }
    }
    // Re-evaluated lazily on each Contains call. It includes the network properties, so those are
    // accepted for every account type.
    var editable = RequiredPropertiesByAccount[account.AccountKind].Concat(OptionalPropertiesByAccount[account.AccountKind]).Concat(ProxyAndCertificateProperties); // all possible
    foreach (var property in propertiesdictionary) {
      if (!editable.Contains(property.Key)) {
        ConsoleWriter.WriteWarning($"{ResourceLoader.LookupString(9281)}{PropertyNameMap[property.Key]}{ResourceLoader.LookupString(9251)}{AccountTypeNames[account.AccountKind]}{ResourceLoader.LookupString(9214)}");
        continue;
      }
      var key = property.Key;
      // These were already handled above, so passing them to _Set would only hit its default case.
      if (Property.StorageClassesMode == key || Property.CustomStorageClasses == key || ProxyAndCertificateProperties.Contains(key)) {
        continue;
      }
      // These credential properties are written only when the account passes Validate(true). They
      // are also written if, once Password has been applied as EncryptionKey, the account passes.
      if (_nonconfigurablecredentialsfileproperties.Contains(key)) {
        // Example: the account fails validation and the input has AccessKeyId but no Password. A
        // warning is printed and the key is not set.
        if (!account.Validate(true) && !propertiesdictionary.ContainsKey(Property.Password)) {
          ConsoleWriter.WriteWarning($"{ResourceLoader.LookupString(9281)}{PropertyNameMap[key]}{ResourceLoader.LookupString(9183)}");
          continue;
        }
        if (propertiesdictionary.ContainsKey(Property.Password) && (!propertiesdictionary.ContainsKey(Property.NewPassword) || !account.Validate(true))) {
          // Password is consumed only here. Its case in _Set does nothing, so it never reaches an
          // account field through the loop. Once the account validates, it no longer undoes a
          // NewPassword set before.
          account.EncryptionKey = propertiesdictionary[Property.Password];
        }
        // Password was given but the account still fails validation, so the credential is skipped
        // with a different warning.
        if (!account.Validate(true)) {
          ConsoleWriter.WriteWarning($"{ResourceLoader.LookupString(9281)}{PropertyNameMap[key]}{ResourceLoader.LookupString(9118)}");
          continue;
        }
      }
      _Set(account, key, property.Value);
    }
    account.ClientOptions = networkdetails;
  }
 
  /// <summary>
  /// Unknown is the sentinel for names that match no property and must not get a name entry. Values
  /// are numbered by position, and _Set's fallback message prints that number.
  /// </summary>
  public enum Property {
    Name,
    AccessKeyId,
    SecretAccessKey,
    Password,
    NewPassword,
    ApiEndpoint,
    IamEndpoint,
    SignatureVersion,
    AddressingModel,
    CustomRegions,
    RegionalEndpoint,    
    StorageClassesMode,
    CustomStorageClasses,
    Tls,
    CertificateValidation,
    ProxyMode,
    ProxyAddress,
    ProxyPort,
    ProxyAuthentication,
    ProxyUsername,
    ProxyPassword,
    ProxyDomain,
    UseDualstackEndpoints,
    ListAllMyBuckets,
    ListAllMyBucketsInAllRegions,
    ListCloudFrontDistributions,
    UseTransferAcceleration,
    BulkDelete,
    MultiPartCopy,
    SupportsChecksumAlgorithms,
    ExternalBuckets,
    RecentBucket,
    IsCurrent,
    RoleArn,
    ExternalId,
    MfaSerial,
    SessionDuration,
    SessionName,
    SourceAccount,
    CredentialsFile,
    CredentialsFileProfile,
    SSOStartURL,
    SSORegion,
    SSOAccountId,
    SSORoleName,
    Unknown
  }
  protected AccountTypeNames AccountTypeNames = AccountTypeNames.Instance;
  /// <summary>
  /// Shared singleton. ParseProperties looks names up in it, and the print and warning code turns
  /// properties back into names with it.
  /// </summary>
  protected PropertyNames PropertyNameMap = PropertyNames.Instance;
  /// <summary>
  /// Two-way map between each Property and its name. The single instance is built lazily on the
  /// first Instance access, and the private constructor prevents any other instance.
  /// Property.Unknown is handed to the base map next to the names, and ParseProperties treats
  /// Unknown from a name lookup as an unrecognised key.
  /// </summary>
  public class PropertyNames: CaseAwareMap<Property> {
    public static PropertyNames Instance { get { return _instance.Value; } }
    /// <summary>
    /// Lazy&lt;T&gt; with the default constructor is thread-safe, so concurrent first accesses
    /// still build one instance.
    /// </summary>
    private static readonly Lazy<PropertyNames> _instance = new(() => new());
    private PropertyNames(): base(new() { { Property.Name, ResourceLoader.LookupString(8141) }, { Property.AccessKeyId, ResourceLoader.LookupString(8102) }, { Property.SecretAccessKey, ResourceLoader.LookupString(8104) }, { Property.Password, ResourceLoader.LookupString(5400) }, { Property.NewPassword, ResourceLoader.LookupString(5621) }, { Property.ApiEndpoint, ResourceLoader.LookupString(5606) }, { Property.IamEndpoint, ResourceLoader.LookupString(5611) }, { Property.SignatureVersion, ResourceLoader.LookupString(1856) }, { Property.AddressingModel, ResourceLoader.LookupString(1854) }, { Property.CustomRegions, ResourceLoader.LookupString(1987) }, { Property.RegionalEndpoint, ResourceLoader.LookupString(1728) }, { Property.StorageClassesMode, ResourceLoader.LookupString(1348) }, { Property.CustomStorageClasses, ResourceLoader.LookupString(1468) }, { Property.Tls, ResourceLoader.LookupString(1415) }, { Property.CertificateValidation, ResourceLoader.LookupString(1091) }, { Property.ProxyMode, ResourceLoader.LookupString(1168) }, { Property.ProxyAddress, ResourceLoader.LookupString(776) }, { Property.ProxyPort, ResourceLoader.LookupString(1018) }, { Property.ProxyAuthentication, ResourceLoader.LookupString(993) }, { Property.ProxyUsername, ResourceLoader.LookupString(986) }, { Property.ProxyPassword, ResourceLoader.LookupString(973) }, { Property.ProxyDomain, ResourceLoader.LookupString(956) }, { Property.UseDualstackEndpoints, ResourceLoader.LookupString(15815) }, { Property.ListAllMyBuckets, ResourceLoader.LookupString(15795) }, { Property.ListAllMyBucketsInAllRegions, ResourceLoader.LookupString(15786) }, { Property.ListCloudFrontDistributions, ResourceLoader.LookupString(15747) }, { Property.UseTransferAcceleration, ResourceLoader.LookupString(15485) }, { Property.BulkDelete, ResourceLoader.LookupString(14379) }, { Property.MultiPartCopy, ResourceLoader.LookupString(14367) }, { Property.SupportsChecksumAlgorithms, ResourceLoader.LookupString(14347) }, { Property.ExternalBuckets, ResourceLoader.LookupString(9266) }, { Property.RecentBucket, ResourceLoader.LookupString(9223) }, { Property.IsCurrent, ResourceLoader.LookupString(9430) }, { Property.RoleArn, ResourceLoader.LookupString(9084) }, { Property.ExternalId, ResourceLoader.LookupString(8982) }, { Property.MfaSerial, ResourceLoader.LookupString(8986) }, { Property.SessionDuration, ResourceLoader.LookupString(8961) }, { Property.SessionName, ResourceLoader.LookupString(9194) }, { Property.SourceAccount, ResourceLoader.LookupString(8769) }, { Property.CredentialsFile, ResourceLoader.LookupString(8717) }, { Property.CredentialsFileProfile, ResourceLoader.LookupString(8925) }, { Property.SSOStartURL, ResourceLoader.LookupString(8870) }, { Property.SSORegion, ResourceLoader.LookupString(29163) }, { Property.SSOAccountId, ResourceLoader.LookupString(29127) }, { Property.SSORoleName, ResourceLoader.LookupString(29110) } }, Property.Unknown) {}
  }
}

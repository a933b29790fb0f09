/*
 * Session token whose key, text and label are stored as UTF-8 bytes and exposed as strings, with
 * expiry, revision, options and access kind alongside. Instances come from the constructors, from
 * XML through FromXml, or from JSON through the nested converter, which carries only key,
 * revision, kind and label. Equality is by value: Equals, Matches and the == operator all end in
 * MatchesCore. GetHashCode combines the same seven values.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

[JsonConverter(typeof(SessionToken.SessionTokenJsonConverter))]
internal class SessionToken {
    private static readonly Encoding TextEncoding = Encoding.UTF8;
    private byte[] keyBytes;
    private byte[] textBytes;
    private byte[] labelBytes;
    public DateTime Expires = DateTime.MinValue;
    public long Revision;
    public Endpoint Options = new Endpoint();
    public AccessLevel Kind = AccessLevel.Default;

    /// <summary>
    /// Empty or null input clears the bytes. Reading back then gives null here, whereas Text and
    /// Label give an empty string.
    /// </summary>
    public string Key {
        get {
            if (!EnumerableExtensions.IsNullOrEmpty(keyBytes)) {
                return TextEncoding.GetString(keyBytes);
            }
            return null;
        }
        set {
            keyBytes = string.IsNullOrEmpty(value) ? null : TextEncoding.GetBytes(value);
        }
    }

    public string Text {
        get {
            if (!EnumerableExtensions.IsNullOrEmpty(textBytes)) {
                return TextEncoding.GetString(textBytes);
            }
            return string.Empty;
        }
        set {
            textBytes = string.IsNullOrEmpty(value) ? null : TextEncoding.GetBytes(value);
        }
    }

    public string Label {
        get {
            if (!EnumerableExtensions.IsNullOrEmpty(labelBytes)) {
                return TextEncoding.GetString(labelBytes);
            }
            return string.Empty;
        }
        set {
            labelBytes = string.IsNullOrEmpty(value) ? null : TextEncoding.GetBytes(value);
        }
    }

    /// <summary>
    /// Prepends a looked-up string to Label, or yields an empty string when there is no label.
    /// </summary>
    public string PrefixedLabel {
        get {
            if (!string.IsNullOrEmpty(Label)) {
                return ResourceLoader.LookupString(67452) + Label;
            }
            return string.Empty;
        }
    }

    public SessionToken() {
    }

    public SessionToken(string key) {
        Key = key;
    }

    public SessionToken(string key, string label) {
        Key = key;
        Label = label;
    }

    /// <summary>
    /// Copies each of the seven values from the source; Options is assigned directly rather than
    /// rebuilt.
    /// </summary>
    public SessionToken(ConfigSource source) {
        Key = source.Key;
        Options = source.Options;
        Kind = source.Kind;
        Revision = source.Revision;
        Text = source.Text;
        Expires = source.Expires;
        Label = source.Label;
    }

    public bool IsFolder {
        get {
            return StringUtil.EndsWithLiteral(Key);
        }
    }

    /// <summary>
    /// Strips prefix from the start of Key when Key begins with it; otherwise Key comes back
    /// unchanged. With Key a/b and prefix a/ the result is b. A null or empty prefix or key also
    /// returns Key as it is.
    /// </summary>
    public string Resolve(string prefix) {
        if (string.IsNullOrEmpty(prefix)) {
            return Key;
        }
        if (string.IsNullOrEmpty(Key)) {
            return Key;
        }
        if (Key.StartsWith(prefix)) {
            return Key.Remove(0, prefix.Length);
        }
        return Key;
    }

    public static SessionToken FromXml(XmlNode node) {
        // The key element is read without a null check, so it must exist. The other children are
        // optional and keep their defaults when missing.
        SessionToken token = new SessionToken(node[ResourceLoader.LookupString(67419)].InnerText);
        XmlElement text = node[ResourceLoader.LookupString(67399)];
        if (text != null) {
            token.Text = text.InnerText;
        }
        XmlElement expires = node[ResourceLoader.LookupString(67391)];
        // Empty expiry or revision text is skipped rather than parsed, leaving the defaults
        // DateTime.MinValue and 0.
        if (expires != null && !string.IsNullOrEmpty(expires.InnerText)) {
            token.Expires = DateTime.Parse(expires.InnerText, CultureInfo.InvariantCulture);
        }
        XmlElement revision = node[ResourceLoader.LookupString(67329)];
        if (revision != null && !string.IsNullOrEmpty(revision.InnerText)) {
            token.Revision = long.Parse(revision.InnerText);
        }
        XmlElement kind = node[ResourceLoader.LookupString(67336)];
        if (kind != null) {
            token.Kind = ModeConverter.Current[kind.InnerText];
        }
        XmlElement options = node[ResourceLoader.LookupString(67526)];
        if (options != null) {
            token.Options = Endpoint.FromXml(options);
        }
        return token;
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if ((object)this == obj) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return this.MatchesCore(obj as SessionToken);
    }

    /// <summary>
    /// Like Equals but for a typed argument, with no exact-type check, so a subclass instance can
    /// match a base one if MatchesCore agrees. The object casts keep the null and identity checks
    /// from calling the overloaded operator.
    /// </summary>
    public bool Matches(SessionToken other) {
        if ((object)other == null) {
            return false;
        }
        if (this == (object)other) {
            return true;
        }
        return this.MatchesCore(other);
    }

    protected virtual bool MatchesCore(SessionToken other) {
        // Compares the decoded strings rather than the byte arrays, so tokens built separately
        // from equal text match.
        return Key == other.Key
            && Expires == other.Expires
            && Text == other.Text
            && Revision == other.Revision
            && Options == other.Options
            && Kind == other.Kind
            && Label == other.Label;
    }

    /// <summary>
    /// Uses the same seven values as MatchesCore, so equal tokens hash alike. Key can be null and
    /// then contributes zero, while the Text and Label getters never return null.
    /// </summary>
    public override int GetHashCode() {
        int hash = unchecked(-2128831035 * 16777619);
        hash = (hash ^ (Key != null ? Key.GetHashCode() : 0)) * 16777619;
        hash = (hash ^ Expires.GetHashCode()) * 16777619;
        hash = (hash ^ (Text != null ? Text.GetHashCode() : 0)) * 16777619;
        hash = (hash ^ Revision.GetHashCode()) * 16777619;
        hash = (hash ^ ((object)Options != null ? Options.GetHashCode() : 0)) * 16777619;
        hash = (hash ^ Kind.GetHashCode()) * 16777619;
        return hash ^ (Label != null ? Label.GetHashCode() : 0);
    }

    /// <summary>
    /// A null left side equals only a null right side; otherwise Matches handles a null right side
    /// by returning false.
    /// </summary>
    public static bool operator ==(SessionToken left, SessionToken right) {
        if ((object)left != null) {
            return left.Matches(right);
        }
        return (object)right == null;
    }

    public static bool operator !=(SessionToken left, SessionToken right) {
        return !(left == right);
    }

    private class SessionTokenJsonConverter : JsonConverter {
        /// <summary>
        /// Writes only a non-empty Key, a positive Revision, a non-default Kind and a non-empty
        /// Label. Text, Expires and Options are never written, so they are lost in a JSON round
        /// trip.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            SessionToken token = (SessionToken)value;
            writer.WriteStartObject();
            if (!string.IsNullOrEmpty(token.Key)) {
                writer.WritePropertyName(ResourceLoader.LookupString(67139));
                serializer.Serialize(writer, token.Key);
            }
            if (token.Revision > 0L) {
                writer.WritePropertyName(ResourceLoader.LookupString(67146));
                serializer.Serialize(writer, token.Revision);
            }
            if (AccessLevel.Default != token.Kind) {
                writer.WritePropertyName(ResourceLoader.LookupString(67131));
                serializer.Serialize(writer, ModeConverter.Instance[token.Kind]);
            }
            if (!string.IsNullOrEmpty(token.Label)) {
                writer.WritePropertyName(ResourceLoader.LookupString(67264));
                serializer.Serialize(writer, token.Label);
            }
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // Each of the four properties is optional, and a missing one leaves the new token's
            // default.
            JObject json = JObject.Load(reader);
            SessionToken token = new SessionToken();
            JToken key;
            if (json.TryGetValue(ResourceLoader.LookupString(80612), out key)) {
                token.Key = (string)key;
            }
            JToken revision;
            if (json.TryGetValue(ResourceLoader.LookupString(80604), out revision)) {
                token.Revision = (long)revision;
            }
            JToken kind;
            if (json.TryGetValue(ResourceLoader.LookupString(80602), out kind)) {
                token.Kind = ModeConverter.Current[(string)kind];
            }
            JToken label;
            if (json.TryGetValue(ResourceLoader.LookupString(80253), out label)) {
                token.Label = (string)label;
            }
            return token;
        }

        public override bool CanConvert(Type objectType) {
            // Also claims subclasses such as EncodedSessionToken, though ReadJson still returns a
            // plain SessionToken.
            return typeof(SessionToken).IsAssignableFrom(objectType);
        }
    }
}

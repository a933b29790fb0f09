/*
 * Holds a pair of strings with a set flag. Load parses it from XML, ToMarkup renders it as escaped
 * markup, and Combined joins the two values into one plain string. Load sets the flag from the
 * first value alone. Equality and hashing both use the flag and the two strings, so equal
 * instances hash alike.
 */
using System.Security;
using System.Text;
using System.Xml;

internal sealed class AuthInfo {
    public bool IsSet;
    public string First = string.Empty;
    public string Second = string.Empty;

    public string Combined {
        get {
            if (!IsSet) {
                return string.Empty;
            }
            // Joins First and Second between looked-up separators. An unset instance yields an
            // empty string whatever its fields hold.
            return ResourceLoader.LookupString(67862) + First + ResourceLoader.LookupString(68000) + Second + ResourceLoader.LookupString(67979);
        }
    }

    /// <summary>
    /// Used only by Load, which fills the fields itself.
    /// </summary>
    private AuthInfo() {
    }

    public AuthInfo(bool isSet, string first, string second) {
        IsSet = isSet;
        First = first;
        Second = second;
    }

    public string ToMarkup() {
        if (!IsSet) {
            return ResourceLoader.LookupString(67977);
        }
        StringBuilder builder = new StringBuilder();
        builder.Append(ResourceLoader.LookupString(67666));
        builder.Append(ResourceLoader.LookupString(67660));
        // SecurityElement.Escape turns XML special characters into entities, so a value like a&b
        // is written as a&amp;b and cannot break the surrounding markup.
        builder.Append(ResourceLoader.LookupString(67645) + SecurityElement.Escape(First) + ResourceLoader.LookupString(67628));
        builder.Append(ResourceLoader.LookupString(67612) + SecurityElement.Escape(Second) + ResourceLoader.LookupString(67599));
        builder.Append(ResourceLoader.LookupString(67839));
        builder.Append(ResourceLoader.LookupString(67821));
        return builder.ToString();
    }

    public static AuthInfo Load(string xml) {
        XmlElement root = XmlLoader.Parse(xml).DocumentElement;
        AuthInfo info = new AuthInfo();
        XmlElement section = root[ResourceLoader.LookupString(67780)];
        if (section != null) {
            XmlElement first = section[ResourceLoader.LookupString(67748)];
            if (first != null) {
                info.First = first.InnerText;
            }
            XmlElement second = section[ResourceLoader.LookupString(67753)];
            if (second != null) {
                info.Second = second.InnerText;
            }
        }
        // IsSet depends only on First, so a document with a Second value but no First loads as
        // unset.
        info.IsSet = !string.IsNullOrEmpty(info.First);
        return info;
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (this == obj) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return this.SameAs(obj as AuthInfo);
    }

    protected bool SameAs(AuthInfo other) {
        return IsSet == other.IsSet && First == other.First && Second == other.Second;
    }

    public override int GetHashCode() {
        // A multiply-and-XOR hash over the same three fields that SameAs compares; a null string
        // contributes zero.
        int hash = (unchecked(-2128831035 * 16777619) ^ this.IsSet.GetHashCode()) * 16777619;
        hash = (hash ^ (this.First != null ? this.First.GetHashCode() : 0)) * 16777619;
        return hash ^ (this.Second != null ? this.Second.GetHashCode() : 0);
    }
}

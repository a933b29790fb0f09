using System;
using System.Security;
using System.Text;
using System.Xml;

/// <summary>
/// One rule of the cache file: a kind, a bucket pattern, a key pattern and a body that the
/// subclass writes and reads.
/// </summary>
internal abstract class CacheItem
{
    public bool Enabled = true;

    public Pattern BucketPattern = new Pattern(string.Empty);

    public Pattern KeyPattern = new Pattern(string.Empty);

    public abstract int ValueType { get; }

    public abstract string Label { get; }

    protected abstract string Serialize();

    protected abstract void Deserialize(string data);

    public string ToXml()
    {
        return string.Format("<i k=\"{0}\" e=\"{1}\" b=\"{2}\" o=\"{3}\">{4}</i>", ValueType, Enabled ? 1 : 0, SecurityElement.Escape(BucketPattern.Text), SecurityElement.Escape(KeyPattern.Text), SecurityElement.Escape(Serialize()));
    }

    public static CacheItem FromXml(XmlNode a)
    {
        CacheItem item = Create(int.Parse(a.Attributes["k"].Value), a.InnerText);
        item.Enabled = a.Attributes["e"] == null || a.Attributes["e"].Value != "0";
        item.BucketPattern = new Pattern(a.Attributes["b"] != null ? a.Attributes["b"].Value : string.Empty);
        item.KeyPattern = new Pattern(a.Attributes["o"] != null ? a.Attributes["o"].Value : string.Empty);
        item.Deserialize(a.InnerText);
        return item;
    }

    private static CacheItem Create(int kind, string data)
    {
        switch (kind)
        {
            case 0:
                return new Base64Settings();
            case 1:
                return new EncodedSettingPair();
            case 2:
                return new WrappedRecord();
            case 3:
                return SettingValue.Create(data);
            case 4:
                return new SelectorValue();
            case 5:
                return new BitTable();
            default:
                throw new NotSupportedException(kind.ToString());
        }
    }

    protected virtual bool IsEqual(CacheItem other)
    {
        return ValueType == other.ValueType && Enabled == other.Enabled && BucketPattern.Text == other.BucketPattern.Text && KeyPattern.Text == other.KeyPattern.Text && Serialize() == other.Serialize();
    }

    public override bool Equals(object obj)
    {
        CacheItem other = obj as CacheItem;
        return other != null && other.GetType() == GetType() && IsEqual(other);
    }

    public override int GetHashCode()
    {
        return (ValueType * 16777619) ^ (BucketPattern.Text + KeyPattern.Text).GetHashCode();
    }

    /// <summary>
    /// A glob over bucket or key; an empty pattern matches everything.
    /// </summary>
    internal sealed class Pattern
    {
        public readonly string Text;

        private readonly GlobRegex regex;

        public Pattern(string text)
        {
            Text = text ?? string.Empty;
            regex = Text.Length == 0 ? null : new GlobRegex(Text, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        public bool IsMatch(string value)
        {
            return regex == null || (value != null && regex.IsMatch(value));
        }
    }
}

/// <summary>
/// Kind 0: stored header lines, Base64 of their UTF-8 text.
/// </summary>
internal sealed class Base64Settings : CacheItem
{
    public string Header = string.Empty;

    public override int ValueType { get { return 0; } }

    public override string Label { get { return Header; } }

    protected override string Serialize()
    {
        return Convert.ToBase64String(new UTF8Encoding().GetBytes(Header));
    }

    protected override void Deserialize(string data)
    {
        Header = new UTF8Encoding().GetString(Convert.FromBase64String(data));
    }
}

/// <summary>
/// Kind 5: object lock settings (mode, retain-until date or period, legal hold).
/// </summary>
internal sealed class BitTable : CacheItem
{
    public int Mode;

    public DateTime RetainUntil = DateTime.MinValue;

    public int RetainDays;

    public int RetainYears;

    public bool LegalHold;

    public override int ValueType { get { return 5; } }

    public override string Label { get { return ResultKindTable.Instance[Mode]; } }

    protected override string Serialize()
    {
        return string.Join(",", Mode, RetainUntil.Ticks, RetainDays, RetainYears, LegalHold ? 1 : 0);
    }

    protected override void Deserialize(string data)
    {
        string[] parts = data.Split(',');
        Mode = int.Parse(parts[0]);
        RetainUntil = new DateTime(long.Parse(parts[1]));
        RetainDays = int.Parse(parts[2]);
        RetainYears = int.Parse(parts[3]);
        LegalHold = parts[4] == "1";
    }
}

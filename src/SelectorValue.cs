/*
 * A cache item of value type 4 holding one AccessLevel. It is stored as the level's index or, for
 * a negative index, as a prefixed mode name.
 */
using System;

internal sealed class SelectorValue : CacheItem
{
    public AccessLevel Selected = AccessLevel.Default;

    public override int ValueType
    {
        get { return 4; }
    }

    public override string Label
    {
        get { return ModeConverter.Current[Selected]; }
    }

    protected override string Serialize()
    {
        if (Selected.Index < 0)
        {
            return ResourceLoader.LookupString(72568) + ModeConverter.Instance[Selected];
        }
        return Selected.Index.ToString();
    }

    protected override void Deserialize(string value)
    {
        // A value without the prefix must be an integer, or int.Parse throws.
        Selected = value.StartsWith(ResourceLoader.LookupString(72555), StringComparison.Ordinal)
            ? ModeConverter.ParseMode(value.Substring(ResourceLoader.LookupString(72555).Length))
            : AccessLevel.FromIndex(int.Parse(value));
    }
}

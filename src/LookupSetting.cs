using System.Collections.Generic;
using System.Linq;

internal sealed class LookupSetting
    : OptionSettingBase
{
    public override string Key => StringTable.Get(50720);

    protected override string Heading => StringTable.Get(50733);

    protected override string Summary => StringTable.Get(50716);

    private IEnumerable<string> Lines
    {
        get
        {
            var width = Map.Names.Max(name => name.Length);

            return Map.Names.Select(name => string.Format(StringTable.Get(51110), name.ToLower().PadRight(width), LookupLabels.Names[Map[name]].ToLower()));
        }
    }

    protected override string Tooltip => StringTable.Get(50715) + string.Join(StringTable.Get(51161), Lines);

    public override string ReadValue(SettingsRecord record)
    {
        return Map[record.LookupValue];
    }

    public LookupSetting()
    {
        Map = new NameMap { IgnoreCase = true };
    }

    public override void WriteValue(SettingsRecord record, string value)
    {
        record.LookupValue = Map[value];
    }
}

using System.Collections.Generic;
using System.Linq;

internal sealed class TableOption : OptionBase
{
    private readonly OrderedStore table;

    public override string Label => StringTable.bi(56394);

    protected override string SectionName => StringTable.bi(56405);

    protected override string FieldName => StringTable.bi(56326);

    protected override string Description => StringTable.bi(56343) + string.Join(StringTable.bi(56542), this.Entries);

    private IEnumerable<string> Entries
    {
        get
        {
            string[] keys = this.table.e;
            int width = keys.Max(key => key.Length);
            return this.table.e.Select(key => string.Format(StringTable.bi(56537), key.ToLower().PadRight(width), LabelTable.b[this.table[key]].ToLower()));
        }
    }

    public override string ReadValue(Item item)
    {
        return this.table[item.bm];
    }

    public override void WriteValue(Item item, string value)
    {
        item.bm = this.table[value];
    }

    public TableOption()
    {
        var store = new OrderedStore();
        ((ListWrapper<int>)store).a = true;
        this.table = store;
    }
}

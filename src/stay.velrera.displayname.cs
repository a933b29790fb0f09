using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal sealed class IntegerOption : OptionBase2 {
    public override string Name {
        get {
            return StringTable.bi(49294);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(49302);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(49481);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(51135);
        }
    }

    public override string GetValue(Item a) {
        return a.bg.ToString();
    }

    public override void SetValue(Item a, string b) {
        a.bg = int.Parse(b);
    }
}

internal sealed class IntegerOptionTwo : OptionBase2 {
    public override string Name {
        get {
            return StringTable.bi(57025);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(57066);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(56991);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(56998);
        }
    }

    public override string GetValue(Item a) {
        return a.bh.ToString();
    }

    public override void SetValue(Item a, string b) {
        a.bh = int.Parse(b);
    }
}

internal sealed class IntegerOptionThree : OptionBase2 {
    public override string Name {
        get {
            return StringTable.bi(57182);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(57176);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(57097);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(53307);
        }
    }

    public override string GetValue(Item a) {
        return a.bi.ToString();
    }

    public override void SetValue(Item a, string b) {
        a.bi = int.Parse(b);
    }
}

internal sealed class MappedOptionD : TargetedOptionBase {
    public override string Name {
        get {
            return StringTable.bi(53613);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(53682);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(53805);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(53901);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.d.k];
    }

    public override void SetValue(Item a, string b) {
        a.d.k = ValueMap.a[b];
    }
}

internal sealed class MegabyteOptionE : TargetedOptionBase {
    public override string Name {
        get {
            return StringTable.bi(53626);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(53533);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(53708);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(53722);
        }
    }

    public override string GetValue(Item a) {
        return (a.e.j / 1024L / 1024L).ToString();
    }

    public override void SetValue(Item a, string b) {
        a.e.j = long.Parse(b) * 1024L * 1024L;
    }
}

internal sealed class MappedOptionF : TargetedOptionBase {
    public override string Name {
        get {
            return StringTable.bi(53671);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(53869);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(53798);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(53820);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.f.k];
    }

    public override void SetValue(Item a, string b) {
        a.f.k = ValueMap.a[b];
    }
}

internal sealed class MegabyteOptionG : TargetedOptionBase {
    public override string Name {
        get {
            return StringTable.bi(54116);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(52653);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(50504);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(50619);
        }
    }

    public override string GetValue(Item a) {
        return (a.g.j / 1024L / 1024L).ToString();
    }

    public override void SetValue(Item a, string b) {
        a.g.j = long.Parse(b) * 1024L * 1024L;
    }
}

internal sealed partial class ListOption : TargetedOptionBase {
    public override string Name {
        get {
            return StringTable.bi(54030);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(54060);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(54251);
        }
    }

    protected override string AllowedValues {
        get {
            return string.Concat(StringTable.bi(54267), string.Join(StringTable.bi(54366), this.ValueLines));
        }
    }

    private IEnumerable<string> ValueLines {
        get {
            int num = this.a.e.Max((string a) => a.Length);

            return this.a.e.Select((string a) => string.Format(StringTable.bi(54361), a.ToLower().PadRight(num), NameTable.b[this.a[a]].ToLower()));
        }
    }

    public override string GetValue(Item a) {
        return this.a[a.bk].ToLower();
    }

    public override void SetValue(Item a, string b) {
        a.bk = this.a[b];
    }

    public ListOption() {
        StringList list = new StringList();
        ((ListWrapper<int>)list).a = true;
        this.a = list;
    }
}

internal sealed class MappedOptionJ : ReferenceOptionBase {
    public override string Name {
        get {
            return StringTable.bi(54466);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(54480);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(54412);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(54419);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.j.k];
    }

    public override void SetValue(Item a, string b) {
        a.j.k = ValueMap.a[b];
    }
}

internal sealed class MappedOptionAu : ReferenceOptionBase {
    public override string Name {
        get {
            return StringTable.bi(54629);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(51873);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(52042);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(52063);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.au.k];
    }

    public override void SetValue(Item a, string b) {
        a.au.k = ValueMap.a[b];
    }
}

internal sealed class FirstFlagOption : FlagOptionBase {
    public override string Name {
        get {
            return StringTable.bi(54740);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(54758);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(54701);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(54878);
        }
    }

    protected override string GetValue(OptionFlags a) {
        return ValueMap.a[a.HasFlag(OptionFlags.b)];
    }

    protected override void SetValue(ref OptionFlags a, string b) {
        a = (!ValueMap.a[b]) ? (a & ~OptionFlags.b) : (a | OptionFlags.b);
    }
}

internal sealed class SecondFlagOption : FlagOptionBase {
    public override string Name {
        get {
            return StringTable.bi(55120);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(55148);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(55259);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(55266);
        }
    }

    protected override string GetValue(OptionFlags a) {
        return ValueMap.a[a.HasFlag(OptionFlags.c)];
    }

    protected override void SetValue(ref OptionFlags a, string b) {
        a = (!ValueMap.a[b]) ? (a & ~OptionFlags.c) : (a | OptionFlags.c);
    }
}

internal sealed partial class LowerCaseListOption : ListOptionBase {
    public override string Name {
        get {
            return StringTable.bi(51727);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(51733);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(51767);
        }
    }

    protected override string AllowedValues {
        get {
            string prefix = StringTable.bi(51930);
            string separator = StringTable.bi(63693);
            string[] e = this.a.e;
            return prefix + string.Join(separator, e.Select((string a) => a.ToLower()));
        }
    }

    protected override string GetValue(ItemTarget a) {
        return this.a[a.awc];
    }

    protected override void SetValue(ItemTarget a, string b) {
        a.awc = this.a[b];
    }

    public LowerCaseListOption() {
        this.a = new ItemList();
    }
}

internal sealed class MappedOptionAwd : ListOptionBase {
    public override string Name {
        get {
            return StringTable.bi(51927);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(52101);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(49887);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(49894);
        }
    }

    protected override string GetValue(ItemTarget a) {
        return ValueMap.a[a.awd];
    }

    protected override void SetValue(ItemTarget a, string b) {
        a.awd = ValueMap.a[b];
    }
}

internal sealed class MappedOptionC : ListOptionBase {
    public override string Name {
        get {
            return StringTable.bi(52213);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(49821);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(49998);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(50005);
        }
    }

    protected override string GetValue(ItemTarget a) {
        return ValueMap.a[a.c];
    }

    protected override void SetValue(ItemTarget a, string b) {
        a.c = ValueMap.a[b];
    }
}

internal sealed class IntegerOptionD : ListOptionBase {
    public override string Name {
        get {
            return StringTable.bi(49920);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(49951);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(49971);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(49980);
        }
    }

    protected override string GetValue(ItemTarget a) {
        return a.d.ToString();
    }

    protected override void SetValue(ItemTarget a, string b) {
        a.d = int.Parse(b);
    }
}

internal sealed partial class SingleListOption : ObjectOptionBase {
    public override string Name {
        get {
            return StringTable.bi(52720);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(52627);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(52644);
        }
    }

    protected override string AllowedValues {
        get {
            return string.Concat(StringTable.bi(50453), string.Join(StringTable.bi(50657), new string[] {
                this.a.c
            }));
        }
    }

    protected override string GetValue(ObjectTarget a) {
        return this.a[a.awq];
    }

    protected override void SetValue(ObjectTarget a, string b) {
        a.awq = this.a[b];
    }

    public SingleListOption() {
        this.a = EmptyItemList.b;
    }
}

internal sealed class TextOptionAwr : ObjectOptionBase {
    public override string Name {
        get {
            return StringTable.bi(49267);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(49275);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(49161);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(50964);
        }
    }

    protected override string GetValue(ObjectTarget a) {
        return a.awr;
    }

    protected override void SetValue(ObjectTarget a, string b) {
        a.awr = b;
    }
}

internal sealed class IntegerOptionAws : ObjectOptionBase {
    public override string Name {
        get {
            return StringTable.bi(61557);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(61472);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(61633);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(61655);
        }
    }

    protected override string GetValue(ObjectTarget a) {
        return a.aws.ToString();
    }

    protected override void SetValue(ObjectTarget a, string b) {
        a.aws = int.Parse(b);
    }
}

internal sealed class MappedOptionDKey : ObjectOptionBase {
    public override string Name {
        get {
            return StringTable.bi(49336);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(49488);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(49527);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(49534);
        }
    }

    protected override string GetValue(ObjectTarget a) {
        return ValueMap.a[a.d];
    }

    protected override void SetValue(ObjectTarget a, string b) {
        a.d = ValueMap.a[b];
    }
}

internal sealed class TextOptionE : ObjectOptionBase {
    public override string Name {
        get {
            return StringTable.bi(49469);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(49604);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(49580);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(49585);
        }
    }

    protected override string GetValue(ObjectTarget a) {
        return a.e;
    }

    protected override void SetValue(ObjectTarget a, string b) {
        a.e = b;
    }
}

internal sealed class TextOptionF : ObjectOptionBase {
    public override string Name {
        get {
            return StringTable.bi(49573);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(63699);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(63647);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(63672);
        }
    }

    protected override string GetValue(ObjectTarget a) {
        return a.f;
    }

    protected override void SetValue(ObjectTarget a, string b) {
        a.f = b;
    }
}

internal sealed class TextOptionG : ObjectOptionBase {
    public override string Name {
        get {
            return StringTable.bi(63377);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(63407);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(57399);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(57406);
        }
    }

    protected override string GetValue(ObjectTarget a) {
        return a.g;
    }

    protected override void SetValue(ObjectTarget a, string b) {
        a.g = b;
    }
}

internal sealed class MappedOptionBok : CountedOptionBase {
    public override string Name {
        get {
            return StringTable.bi(49764);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(49772);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(49679);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(49686);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.bok.k];
    }

    public override void SetValue(Item a, string b) {
        a.bok.k = ValueMap.a[b];
    }
}

internal sealed class IntegerOptionCi : CountedOptionBase {
    public override string Name {
        get {
            return StringTable.bi(63902);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(64199);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(64336);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(64579);
        }
    }

    public override string GetValue(Item a) {
        return a.c.i.ToString();
    }

    public override void SetValue(Item a, string b) {
        a.c.i = Convert.ToInt32(b);
    }
}

internal sealed class MappedOptionN : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(49844);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(50159);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(50080);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(50103);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.n.k];
    }

    public override void SetValue(Item a, string b) {
        a.n.k = ValueMap.a[b];
    }
}

internal sealed class MappedOptionO : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(50200);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(50224);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(50400);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(50423);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.o.k];
    }

    public override void SetValue(Item a, string b) {
        a.o.k = ValueMap.a[b];
    }
}

internal sealed class MappedOptionAe : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(50362);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(64891);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(64917);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(65104);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.ae.k];
    }

    public override void SetValue(Item a, string b) {
        a.ae.k = ValueMap.a[b];
    }
}

internal sealed class RoundedDecimalOptionAf : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(65053);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(65265);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(65181);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(65199);
        }
    }

    public override string GetValue(Item a) {
        return a.af.i.ToString();
    }

    public override void SetValue(Item a, string b) {
        decimal d = int.Parse(b);
        a.af.i = ((d <= (0m)) ? 1000 : ((int)(Math.Round(d / new decimal(1000)) * 1000)));
    }
}

internal sealed class MappedOptionAg : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(65335);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(65508);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(65412);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(65419);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.ag.k];
    }

    public override void SetValue(Item a, string b) {
        a.ag.k = ValueMap.a[b];
    }
}

internal sealed class RoundedDecimalOptionAh : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(60297);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(60323);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(60521);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(60428);
        }
    }

    public override string GetValue(Item a) {
        return a.ah.i.ToString();
    }

    public override void SetValue(Item a, string b) {
        decimal d = int.Parse(b);
        a.ah.i = ((d <= (0m)) ? 1000 : ((int)(Math.Round(d / new decimal(1000)) * 1000)));
    }
}

internal sealed class MappedOptionAj : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(50670);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(50566);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(50612);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(50803);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.aj.k];
    }

    public override void SetValue(Item a, string b) {
        a.aj.k = ValueMap.a[b];
    }
}

internal sealed class IntegerOptionAk : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(50586);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(65216);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(65190);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(65378);
        }
    }

    public override string GetValue(Item a) {
        return a.ak.i.ToString();
    }

    public override void SetValue(Item a, string b) {
        a.ak.i = int.Parse(b);
    }
}

internal sealed partial class ListOptionBq : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(65488);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(61521);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(61552);
        }
    }

    protected override string AllowedValues {
        get {
            return string.Concat(StringTable.bi(61560), this.a.c);
        }
    }

    public override string GetValue(Item a) {
        return this.a[a.bq];
    }

    public override void SetValue(Item a, string b) {
        a.bq = this.a[b];
    }

    public ListOptionBq() {
        StringCollection list = new StringCollection();
        ((ListWrapper<StringItem>)list).a = true;
        this.a = list;
    }
}

internal sealed class MappedOptionAx : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(50750);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(50889);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(50932);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(50939);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.ax.k];
    }

    public override void SetValue(Item a, string b) {
        a.ax.k = ValueMap.a[b];
    }
}

internal sealed class MappedOptionAy : SizeOptionBase {
    public override string Name {
        get {
            return StringTable.bi(51019);
        }
    }

    protected override string Description {
        get {
            return StringTable.bi(51053);
        }
    }

    protected override string DefaultValue {
        get {
            return StringTable.bi(50996);
        }
    }

    protected override string AllowedValues {
        get {
            return StringTable.bi(51183);
        }
    }

    public override string GetValue(Item a) {
        return ValueMap.a[a.ay.k];
    }

    public override void SetValue(Item a, string b) {
        a.ay.k = ValueMap.a[b];
    }
}

internal sealed partial class DelayedRunTask : TaskBase {
    protected override string BuildMessage() {
        return string.Concat(new string[] {
            StringTable.bi(19847),
            DelayedRunTask.bl_,
            StringTable.bi(20087),
            DelayedRunTask.bm_,
            StringTable.bi(16432),
            this.cf.bmd,
            StringTable.bi(16445)
        });
    }

    public override void Run() {
        Thread.Sleep(this.cz);
        base.Run();
    }
}

internal sealed partial class ActiveTask : RunnableTaskBase {
    public bool IsActive {
        get {
            return this.dr;
        }
    }

    protected override string BuildMessage() {
        return string.Concat(StringTable.bi(30742), ActiveTask.bl_, StringTable.bi(30956), ActiveTask.bm_);
    }

    public override void Run() {
        if (base.az_) {
            return;
        }
        base.Run();
        this.ax(string.Concat(StringTable.bi(30954), ActiveTask.bl_, StringTable.bi(29874), ActiveTask.bm_));
    }

    protected override void aj() {
        if (this.IsActive) {
            base.aj();
        }
    }

    protected override void ak() {
        CheckRunner.a<EventArgsItem>(this.dq, new Action<EventArgsItem>(this.OnItem));
    }

    private void OnItem(EventArgsItem item) {
        this.m(item);
    }
}

internal sealed partial class OwnedTask : RunnableTaskBase {
    protected override string BuildMessage() {
        return string.Concat(StringTable.bi(30043), OwnedTask.bl_, StringTable.bi(30076), OwnedTask.bm_);
    }

    public OwnerReference Owner {
        get {
            return this.ds;
        }
    }

    public override void Run() {
        if (base.az_) {
            return;
        }
        base.Run();
        this.ax(string.Concat(StringTable.bi(30074), OwnedTask.bl_, StringTable.bi(30148), OwnedTask.bm_));
    }

    protected override void ak() {
        ((@in)this).g();
        switch (this.Owner.Kind) {
        case 0:
            this.af();
            return;
        case 1:
            this.ag(this.Owner as IntBoolSetting);
            return;
        case 2:
            this.ah(this.Owner as BytesSetting);
            return;
        case 3:
            return;
        default:
            this.av(string.Format(StringTable.bi(30157), this.Owner.Kind));
            return;
        }
    }
}

internal sealed partial class NamedTask : RunnableTaskBase {
    protected override string BuildMessage() {
        return string.Concat(new string[] {
            StringTable.bi(27325),
            this.Name,
            StringTable.bi(27406),
            NamedTask.bl_,
            StringTable.bi(27555),
            NamedTask.bm_
        });
    }

    public string Name {
        get {
            return this.dt;
        }
    }

    public override void Run() {
        if (base.az_) {
            return;
        }
        base.Run();
        this.ax(string.Concat(new string[] {
            StringTable.bi(27750),
            this.Name,
            StringTable.bi(27770),
            NamedTask.bl_,
            StringTable.bi(27671),
            NamedTask.bm_
        }));
    }

    protected override void ak() {
        this.n(StringTable.bi(27669), this.Name);
    }
}

internal sealed partial class TitledRetryTask : CheckBase {
    public string Title {
        get {
            return this.ea;
        }
    }

    protected override string BuildMessage() {
        return string.Concat(StringTable.bi(31272), this.Title, StringTable.bi(31446), this.eb);
    }

    public override void Run() {
        if (base.az_) {
            return;
        }
        this.aw();
        this.h(StringTable.bi(31464), this.Title);
        this.h(StringTable.bi(31485), this.eb);
        ResultValue b = ResultValue.a(this.aj(default(int?), default(object)));
        this.ax(string.Format(StringTable.bi(31480), b.b));
    }
}

internal sealed partial class ConfigTask : CheckBase {
    protected override string BuildMessage() {
        return string.Concat(new string[] {
            StringTable.bi(31599),
            this.ec,
            StringTable.bi(31490),
            this.ed,
            StringTable.bi(31509),
            this.ee
        });
    }

    public override void Run() {
        if (base.az_) {
            return;
        }
        this.aw();
        this.h(StringTable.bi(31513), this.ec);
        if (!string.IsNullOrEmpty(this.ed)) {
            this.h(StringTable.bi(31863), this.ed);
        }
        if (!string.IsNullOrEmpty(this.ee)) {
            this.h(StringTable.bi(29232), this.ee);
        }
        ResultHolder result = ResultHolder.a(this.aj(default(int?), default(object)));
        this.ax(string.Format(StringTable.bi(29240), result.b));
    }
}

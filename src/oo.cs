using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

internal sealed class CommandRunner : CommandBase {
	public override string CommandName {
		get {
			return "azure:container:upload";
		}
	}

	protected override void PrintUsage() {
		Log.d("Syntax: '" + CommandName + StringTable.a(28650) + this.x("options") + " /Container /Local_File_Path[$] /Remote_File_Path" + b_ + "  /Container: Valid Container name." + b_ + "  /Local_File_Path: Valid Local File Path with \"$\" to include whole directory (optional)." + b_ + "  /Remote_File_Path: Valid Container File Path. In case empty string is specified, Local_File_Path will be removed from the Local_File_Path and appended to the beginning of the Remote_File_Path." + b_ + StringTable.a(26630));
	}

	protected override uint ExitCode {
		get {
			return 5u;
		}
	}

	protected override uint Run(string[] args) {
		string folder;
		string mask;
		SplitPath(args[3], out folder, out mask);
		string[] files = PathParser.m(folder, mask);
		if (files.Length < 1) {
			ErrorReporter.k("Cannot find any file!");
			return 0u;
		}
		List<BuildRecord> results = new List<BuildRecord>();
		EventHandler<ItemEventArgs> itemAdded = delegate(object sender, ItemEventArgs e) {
			results.Add(e.a);
		};
		ProgressEvents.fdw += itemAdded;
		AutoResetEvent completed = new AutoResetEvent(false);
		EventHandler finished = delegate {
			completed.Set();
		};
		ProcessEvents.fju += finished;
		EventRegistry.a += u;
		ArgumentSource source = new ArgumentSource(args[4]);
		ProcessEvents.a(source.fre, source.da_, files);
		completed.WaitOne();
		if (results.Count > 0) {
			t(results.ToArray(), "Upload", (BuildRecord record) => StringTable.a(27037) + record.bv_ + "^" + record.bs_ + "/" + record.bt_ + "^" + record.ca_ + StringTable.a(27006));
		}
		if (results.Count > 0) {
			return 31u;
		}
		return 0u;
	}

	private static void SplitPath(string path, out string folder, out string mask) {
		string trimmed = path.TrimEnd(new char[] {
			'\\',
			'"'
		});
		if (PathParser.e(trimmed))
		{
			folder = trimmed;
			mask = "";
			return;
		}
		int num = trimmed.LastIndexOf(Path.DirectorySeparatorChar);
		if (num > 1)
		{
			folder = trimmed.Substring(0, num);
			mask = trimmed.Substring(num + 1);
		}
		else
		{
			folder = "azure:\\";
			mask = trimmed;
		}
		if (folder.EndsWith(StringTable.a(27033)))
		{
			folder += StringTable.a(27035);
		}
	}
}

internal sealed class StringOptionAa : SettingBase {
	public override string Label {
		get {
			return "settings:get:compression";
		}
	}

	protected override string ConfigKey {
		get {
			return "compression";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:compression";
		}
	}

	protected override string Hint {
		get {
			return "enable|disable";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.aa.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.aa.k = ValueCodec.d(value);
	}
}

internal sealed class StringOptionAb : SettingBase {
	public override string Label {
		get {
			return "settings:get:larger-file-multipart";
		}
	}

	protected override string ConfigKey {
		get {
			return "larger-file-multipart";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:larger-file-multipart";
		}
	}

	protected override string Hint {
		get {
			return "enable|disable";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.ab.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.ab.k = ValueCodec.d(value);
	}
}

internal sealed class StringOptionAl : TypedSettingBase {
	public override string Label {
		get {
			return "settings:get:account-type";
		}
	}

	protected override string ConfigKey {
		get {
			return "account-type";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:account-type";
		}
	}

	protected override string Hint {
		get {
			return "AZURE|GOOGLE";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.al.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.al.k = ValueCodec.d(value);
	}
}

internal sealed class StringOptionAm : TypedSettingBase {
	public override string Label {
		get {
			return "settings:get:account-use-client-cert";
		}
	}

	protected override string ConfigKey {
		get {
			return "account-use-client-cert";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:account-use-client-cert";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.am.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.am.k = ValueCodec.d(value);
	}
}

internal sealed class PaddedEntryList : TypedSettingBase {
	public override string Label {
		get {
			return "settings:get:delimiter";
		}
	}

	protected override string ConfigKey {
		get {
			return "delimiter";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:delimiter";
		}
	}

	protected override string Hint {
		get {
			return "|" + string.Join("|", this.Entries);
		}
	}

	private IEnumerable<string> Entries {
		get {
			int max = this.a.e.Max((string name) => name.Length);
			return from name in this.a.e
			select string.Format("{0}: {1}", name.ToLower().PadRight(max), PrefixTable.b[this.a[name]].ToLower());
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return this.a[profile.bh];
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.bh = this.a[value];
	}

	public PaddedEntryList() {
		this.a = new StringMap { b = true };
	}
}

internal sealed class IntOptionBc : IntSettingBase {
	public override string Label {
		get {
			return "settings:get:keep-alive-value";
		}
	}

	protected override string ConfigKey {
		get {
			return "keep-alive-value";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:keep-alive-value";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(5603);
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return profile.bc.ToString();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.bc = int.Parse(value);
	}
}

internal sealed class IntOptionBd : IntSettingBase {
	public override string Label {
		get {
			return "settings:get:keep-alive-interval";
		}
	}

	protected override string ConfigKey {
		get {
			return "keep-alive-interval";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:keep-alive-interval";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(5495);
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return profile.bd.ToString();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.bd = int.Parse(value);
	}
}

internal sealed class IntOptionBe : IntSettingBase {
	public override string Label {
		get {
			return "settings:get:delay-between-requests";
		}
	}

	protected override string ConfigKey {
		get {
			return "delay-between-requests";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:delay-between-requests";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(5387);
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return profile.be.ToString();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.be = int.Parse(value);
	}
}

internal sealed class StringOptionD : ValueSettingBase {
	public override string Label {
		get {
			return "settings:get:server";
		}
	}

	protected override string ConfigKey {
		get {
			return "server";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:server";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(5759);
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.d.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.d.k = ValueCodec.d(value);
	}
}

internal sealed class MegabyteOptionE : ValueSettingBase {
	public override string Label {
		get {
			return "settings:get:timeout";
		}
	}

	protected override string ConfigKey {
		get {
			return "timeout";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:timeout";
		}
	}

	protected override string Hint {
		get {
			return "|0..2147483647";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return (profile.e.j / 1024L / 1024L).ToString();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.e.j = long.Parse(value) * 1024L * 1024L;
	}
}

internal sealed class StringOptionF : ValueSettingBase {
	public override string Label {
		get {
			return "settings:get:proxy-server";
		}
	}

	protected override string ConfigKey {
		get {
			return "proxy-server";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:proxy-server";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(5962);
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.f.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.f.k = ValueCodec.d(value);
	}
}

internal sealed class MegabyteOptionG : ValueSettingBase {
	public override string Label {
		get {
			return "settings:get:socket-recv-timeout";
		}
	}

	protected override string ConfigKey {
		get {
			return "socket-recv-timeout";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:socket-recv-timeout";
		}
	}

	protected override string Hint {
		get {
			return "|0..2147483647";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return (profile.g.j / 1024L / 1024L).ToString();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.g.j = long.Parse(value) * 1024L * 1024L;
	}
}

internal sealed class PaddedLowerEntryList : ValueSettingBase {
	public override string Label {
		get {
			return "settings:get:thread-pool-size";
		}
	}

	protected override string ConfigKey {
		get {
			return "thread-pool-size";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:thread-pool-size";
		}
	}

	protected override string Hint {
		get {
			return "|" + string.Join("|", this.Entries);
		}
	}

	private IEnumerable<string> Entries {
		get {
			int max = this.a.e.Max((string name) => name.Length);
			return from name in this.a.e
			select string.Format("{0}: {1}", name.ToLower().PadRight(max), ValueTable.b[this.a[name]].ToLower());
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return this.a[profile.bg].ToLower();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.bg = this.a[value];
	}

	public PaddedLowerEntryList() {
		LookupTable table = new LookupTable();
		((xw<gu>)table).b = true;
		this.a = table;
	}
}

internal sealed class StringOptionJ : ListSettingBase {
	public override string Label {
		get {
			return "settings:get:chunked-encoding";
		}
	}

	protected override string ConfigKey {
		get {
			return "chunked-encoding";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:chunked-encoding";
		}
	}

	protected override string Hint {
		get {
			return "enable|disable";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.j.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.j.k = ValueCodec.d(value);
	}
}

internal sealed class StringOptionAq : ListSettingBase {
	public override string Label {
		get {
			return "settings:get:use-v2";
		}
	}

	protected override string ConfigKey {
		get {
			return "use-v2";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:use-v2";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.aq.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.aq.k = ValueCodec.d(value);
	}
}

internal sealed class FlagOptionB : FlagSettingBase {
	public override string Label {
		get {
			return "settings:get:show-folders";
		}
	}

	protected override string ConfigKey {
		get {
			return "show-folders";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:show-folders";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	protected override string ReadValue(OptionFlags flags) {
		return ValueCodec.c(flags.HasFlag(OptionFlags.b));
	}

	protected override void WriteValue(ref OptionFlags flags, string value) {
		flags = ValueCodec.d(value) ? flags | OptionFlags.b : flags & ~OptionFlags.b;
	}
}

internal sealed class FlagOptionC : FlagSettingBase {
	public override string Label {
		get {
			return "settings:get:show-objects";
		}
	}

	protected override string ConfigKey {
		get {
			return "show-objects";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:show-objects";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	protected override string ReadValue(OptionFlags flags) {
		return ValueCodec.c(flags.HasFlag(OptionFlags.c));
	}

	protected override void WriteValue(ref OptionFlags flags, string value) {
		flags = ValueCodec.d(value) ? flags | OptionFlags.c : flags & ~OptionFlags.c;
	}
}

internal sealed class LookupOption : EnumSettingBase {
	public override string Label {
		get {
			return "settings:get:debug-level";
		}
	}

	protected override string ConfigKey {
		get {
			return "debug-level";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:debug-level";
		}
	}

	protected override string Hint {
		get {
			return "|" + string.Join("|", this.a.e.Select((string level) => level.ToLower()));
		}
	}

	protected override string ReadValue(OptionRecord record) {
		return this.a[record.eyt];
	}

	protected override void WriteValue(OptionRecord record, string value) {
		record.eyt = this.a[value];
	}

	public LookupOption() {
		this.a = new NameTable();
	}
}

internal sealed class StringOptionEyu : EnumSettingBase {
	public override string Label {
		get {
			return "settings:get:use-debug-log";
		}
	}

	protected override string ConfigKey {
		get {
			return "use-debug-log";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:use-debug-log";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	protected override string ReadValue(OptionRecord record) {
		return ValueCodec.c(record.eyu);
	}

	protected override void WriteValue(OptionRecord record, string value) {
		record.eyu = ValueCodec.d(value);
	}
}

internal sealed class StringOptionD2 : EnumSettingBase {
	public override string Label {
		get {
			return "settings:get:request-id";
		}
	}

	protected override string ConfigKey {
		get {
			return "request-id";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:request-id";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	protected override string ReadValue(OptionRecord record) {
		return ValueCodec.c(record.d);
	}

	protected override void WriteValue(OptionRecord record, string value) {
		record.d = ValueCodec.d(value);
	}
}

internal sealed class IntOptionE : EnumSettingBase {
	public override string Label {
		get {
			return "settings:get:timeout";
		}
	}

	protected override string ConfigKey {
		get {
			return "timeout";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:timeout";
		}
	}

	protected override string Hint {
		get {
			return "|0..2147483647";
		}
	}

	protected override string ReadValue(OptionRecord record) {
		return record.e.ToString();
	}

	protected override void WriteValue(OptionRecord record, string value) {
		record.e = int.Parse(value);
	}
}

internal sealed class ArrayOption : ArraySettingBase {
	public override string Label {
		get {
			return "settings:get:ggp-backup-class";
		}
	}

	protected override string ConfigKey {
		get {
			return "ggp-backup-class";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:ggp-backup-class";
		}
	}

	protected override string Hint {
		get {
			return "|" + string.Join("|", new string[] {
				this.a.d
			});
		}
	}

	protected override string ReadValue(ConfigRecord record) {
		return this.a[record.ezj];
	}

	protected override void WriteValue(ConfigRecord record, string value) {
		record.ezj = this.a[value];
	}

	public ArrayOption() {
		this.a = EmptyArray.b;
	}
}

internal sealed class StringOptionEzk : ArraySettingBase {
	public override string Label {
		get {
			return "settings:get:aws4-region-name";
		}
	}

	protected override string ConfigKey {
		get {
			return "aws4-region-name";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:aws4-region-name";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(7904);
		}
	}

	protected override string ReadValue(ConfigRecord record) {
		return record.ezk;
	}

	protected override void WriteValue(ConfigRecord record, string value) {
		record.ezk = value;
	}
}

internal sealed class IntOptionC2 : ArraySettingBase {
	public override string Label {
		get {
			return "settings:get:delete-threads";
		}
	}

	protected override string ConfigKey {
		get {
			return "delete-threads";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:delete-threads";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(7867);
		}
	}

	protected override string ReadValue(ConfigRecord record) {
		return record.c.ToString();
	}

	protected override void WriteValue(ConfigRecord record, string value) {
		record.c = int.Parse(value);
	}
}

internal sealed class StringOptionDd : ArraySettingBase {
	public override string Label {
		get {
			return "settings:get:async-mode";
		}
	}

	protected override string ConfigKey {
		get {
			return "async-mode";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:async-mode";
		}
	}

	protected override string Hint {
		get {
			return "enable|disable";
		}
	}

	protected override string ReadValue(ConfigRecord record) {
		return ValueCodec.c(record.d);
	}

	protected override void WriteValue(ConfigRecord record, string value) {
		record.d = ValueCodec.d(value);
	}
}

internal sealed class StringOptionE2 : ArraySettingBase {
	public override string Label {
		get {
			return "settings:get:proxy-domain";
		}
	}

	protected override string ConfigKey {
		get {
			return "proxy-domain";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:proxy-domain";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(7694);
		}
	}

	protected override string ReadValue(ConfigRecord record) {
		return record.e;
	}

	protected override void WriteValue(ConfigRecord record, string value) {
		record.e = value;
	}
}

internal sealed class StringOptionF2 : ArraySettingBase {
	public override string Label {
		get {
			return "settings:get:proxy-user";
		}
	}

	protected override string ConfigKey {
		get {
			return "proxy-user";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:proxy-user";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(8119);
		}
	}

	protected override string ReadValue(ConfigRecord record) {
		return record.f;
	}

	protected override void WriteValue(ConfigRecord record, string value) {
		record.f = value;
	}
}

internal sealed class StringOptionG2 : ArraySettingBase {
	public override string Label {
		get {
			return "settings:get:use-secured-connection";
		}
	}

	protected override string ConfigKey {
		get {
			return "use-secured-connection";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:use-secured-connection";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	protected override string ReadValue(ConfigRecord record) {
		return record.g;
	}

	protected override void WriteValue(ConfigRecord record, string value) {
		record.g = value;
	}
}

internal sealed class StringOptionB : MappingSettingBase {
	public override string Label {
		get {
			return "settings:get:aws4";
		}
	}

	protected override string ConfigKey {
		get {
			return "aws4";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:aws4";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.b.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.b.k = ValueCodec.d(value);
	}
}

internal sealed class IntOptionI : MappingSettingBase {
	public override string Label {
		get {
			return "settings:get:client-cert-delay";
		}
	}

	protected override string ConfigKey {
		get {
			return "client-cert-delay";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:client-cert-delay";
		}
	}

	protected override string Hint {
		get {
			return "|0..2147483647";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return profile.c.i.ToString();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.c.i = Convert.ToInt32(value);
	}
}

internal sealed class StringOptionL : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:use-svg-icons";
		}
	}

	protected override string ConfigKey {
		get {
			return "use-svg-icons";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:use-svg-icons";
		}
	}

	protected override string Hint {
		get {
			return "enable|disable";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.l.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.l.k = ValueCodec.d(value);
	}
}

internal sealed class StringOptionM : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:hide-delete-bucket-notification";
		}
	}

	protected override string ConfigKey {
		get {
			return "hide-delete-bucket-notification";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:hide-delete-bucket-notification";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.m.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.m.k = ValueCodec.d(value);
	}
}

internal sealed class StringOptionAc : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:use-path-style-uris";
		}
	}

	protected override string ConfigKey {
		get {
			return "use-path-style-uris";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:use-path-style-uris";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.ac.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.ac.k = ValueCodec.d(value);
	}
}

internal sealed class RoundedIntOptionAd : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:multipart-chunk-size";
		}
	}

	protected override string ConfigKey {
		get {
			return "multipart-chunk-size";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:multipart-chunk-size";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(6767);
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return profile.ad.i.ToString();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		decimal num = (decimal)int.Parse(value);
		profile.ad.i = num > decimal.Zero ? (int)(Math.Round(num / new decimal(1000)) * new decimal(1000)) : 1000;
	}
}

internal sealed class StringOptionAe : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:lower-case-meta-tags-and-headers";
		}
	}

	protected override string ConfigKey {
		get {
			return "lower-case-meta-tags-and-headers";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:lower-case-meta-tags-and-headers";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.ae.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.ae.k = ValueCodec.d(value);
	}
}

internal sealed class RoundedIntOptionAf : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:multipart-chunk-size-for-artgalery";
		}
	}

	protected override string ConfigKey {
		get {
			return "multipart-chunk-size-for-artgalery";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:multipart-chunk-size-for-artgalery";
		}
	}

	protected override string Hint {
		get {
			return StringTable.a(6980);
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return profile.af.i.ToString();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		decimal num = (decimal)int.Parse(value);
		profile.af.i = num > decimal.Zero ? (int)(Math.Round(num / new decimal(1000)) * new decimal(1000)) : 1000;
	}
}

internal sealed class StringOptionAg : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:virtual-path-mode";
		}
	}

	protected override string ConfigKey {
		get {
			return "virtual-path-mode";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:virtual-path-mode";
		}
	}

	protected override string Hint {
		get {
			return "yes|no";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.ag.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.ag.k = ValueCodec.d(value);
	}
}

internal sealed class IntOptionAh : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:dr-threads";
		}
	}

	protected override string ConfigKey {
		get {
			return "dr-threads";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:dr-threads";
		}
	}

	protected override string Hint {
		get {
			return "|0..100";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return profile.ah.i.ToString();
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.ah.i = int.Parse(value);
	}
}

internal sealed class MappingOption : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:az-upload-checksum";
		}
	}

	protected override string ConfigKey {
		get {
			return "az-upload-checksum";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:az-upload-checksum";
		}
	}

	protected override string Hint {
		get {
			return "|" + string.Join("|", new string[] {
				this.a.d
			});
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return this.a[profile.bl];
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.bl = this.a[value];
	}

	public MappingOption() {
		this.a = new MappingTable { b = true };
	}
}

internal sealed class StringOptionAt : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:copy-multipart-chunk-size";
		}
	}

	protected override string ConfigKey {
		get {
			return "copy-multipart-chunk-size";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:copy-multipart-chunk-size";
		}
	}

	protected override string Hint {
		get {
			return "|0|5120..5368709120";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.at.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.at.k = ValueCodec.d(value);
	}
}

internal sealed class StringOptionAu : ConfigSettingBase {
	public override string Label {
		get {
			return "settings:get:download-overwrite-mode";
		}
	}

	protected override string ConfigKey {
		get {
			return "download-overwrite-mode";
		}
	}

	protected override string ShortName {
		get {
			return "settings:set:download-overwrite-mode";
		}
	}

	protected override string Hint {
		get {
			return "undecided|enable|disable";
		}
	}

	public override string ReadValue(ConfigProfile profile) {
		return ValueCodec.c(profile.au.k);
	}

	public override void WriteValue(ConfigProfile profile, string value) {
		profile.au.k = ValueCodec.d(value);
	}
}

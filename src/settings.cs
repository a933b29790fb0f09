using System;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// ******************************************************************************
//
// Class to store the connection config, persisted as base64 encoded json
//
// ******************************************************************************
[JsonConverter(typeof(ServerConfig.ServerConfigConverter))]
sealed class ServerConfig
{
    public ProxyMode2 Mode;
    public string Endpoint;
    public bool Enabled = false;
    public string Host;
    public string Domain;
    public string Description;
    public int Port = 8080;

    public ServerConfig()
    {
    }

    public string Encode()
    {
        // The custom converter below does the serializing, so the JSON carries its property names,
        // not the field names here.
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
    }

    public static ServerConfig Decode(string json_str)
    { 
        // Null or empty input gives a default config (Port 8080, Enabled false); non-base64 text
        // throws FormatException from FromBase64String.
        if (!String.IsNullOrEmpty(json_str))
            return JsonConvert.DeserializeObject<ServerConfig>(Encoding.UTF8.GetString(Convert.FromBase64String(json_str)));
        else
            return new ServerConfig();
    }

    public string Describe(bool qoute_it = true)
    {
        StringBuilder b = new StringBuilder();

        b.Append(" OriginType = '" + ProxyModeNames.Instance[Mode] + "'");

        // Only the Manual mode has further settings worth showing; other modes print just the mode
        // name.
        if (Mode != ProxyMode2.Manual)
            return b.ToString();

        b.Append(" CloudfrontDistId='" + Endpoint + "'");
        b.Append(string.Format(" DefaultRootObjectPort='{0}'", Port));

        // Host, Domain and Description are shown only when Enabled is true.
        if (!Enabled)
            return b.ToString();

        // With qoute_it true (the default) each credential value is replaced by
        // Consts.AWS_SIGN_CHAR, so the output masks them; pass false to print the real values.
        b.Append(" LoggingPrefix='" + (qoute_it ? Consts.AWS_SIGN_CHAR : Host) + "'");
        b.Append(" LoggingBucket='" + (qoute_it ? Consts.AWS_SIGN_CHAR : Domain) + "'");
        b.Append(" Description='" + (qoute_it ? Consts.AWS_SIGN_CHAR : Description) + "'");
        
        return b.ToString();
    }

    private class ServerConfigConverter : JsonConverter 
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ServerConfig c = (ServerConfig)value;

            writer.WriteStartObject();
            writer.WritePropertyName("OriginType");
            // Mode is written as its integer value, and ReadJson casts it straight back, so
            // renumbering ProxyMode2 changes the meaning of saved configs.
            serializer.Serialize(writer, (int)c.Mode);
            // These JSON names are the persisted format and must match the keys read in ReadJson;
            // changing one drops that field from older saved data.
            writer.WritePropertyName("CloudfrontDistId");
            serializer.Serialize(writer, c.Endpoint);
            writer.WritePropertyName("DefaultRootObjectPort");
            serializer.Serialize(writer, c.Port);
            writer.WritePropertyName("EnableLogging");
            serializer.Serialize(writer, c.Enabled);
            writer.WritePropertyName("LoggingPrefix");
            serializer.Serialize(writer, c.Host);
            writer.WritePropertyName("LoggingBucket");
            serializer.Serialize(writer, c.Domain);
            writer.WritePropertyName("Description");
            serializer.Serialize(writer, c.Description);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JObject jo = JObject.Load(reader);
            ServerConfig c = new ServerConfig();
            JToken jv;
            // Each key is optional; a missing one keeps the constructor default, e.g. no
            // DefaultRootObjectPort leaves Port at 8080. A value of the wrong type throws on the
            // cast.
            if (jo.TryGetValue("OriginType", out jv)) c.Mode = (ProxyMode2)((int)jv);
            if (jo.TryGetValue("CloudfrontDistId", out jv)) c.Endpoint = (string)jv;
            if (jo.TryGetValue("DefaultRootObjectPort", out jv)) c.Port = (int)jv;
            if (jo.TryGetValue("EnableLogging", out jv)) c.Enabled = (bool)jv;
            if (jo.TryGetValue("LoggingPrefix", out jv)) c.Host = (string)jv;
            if (jo.TryGetValue("LoggingBucket", out jv)) c.Domain = (string)jv;
            if (jo.TryGetValue("Description", out jv)) c.Description = (string)jv;
            
            return c;
        }

        public override bool CanConvert(Type objectType) { return typeof(ServerConfig).IsAssignableFrom(objectType); }
    }
}

// Check whether the eventlog source exist already
// Otherwise create it and write eventlog entry
public static class EventLogger
{
    /// <summary>
    /// The source name includes the version, so each version registers and logs under its own
    /// source.
    /// </summary>
    public static readonly string EventSourceName = string.Format("CyleLin-{0}", Consts.VERSION);

    public static void LogException(Exception exp)
    {
        LogError(exp.ToString());     
    }

    public static void LogError(string msg)
    {
        try
        {
            // Creating a source usually needs administrator rights; it throws otherwise, and the
            // catch below swallows it, so logging silently does nothing.
            if (!EventLog.SourceExists(EventLogger.EventSourceName))
                EventLog.CreateEventSource(EventLogger.EventSourceName, EventLogger.EventSourceName);

            // Checked again because creation may have failed or not yet be visible; the entry is
            // written only when the source exists.
            if (EventLog.SourceExists(EventLogger.EventSourceName))
                EventLog.WriteEntry(EventLogger.EventSourceName, msg, EventLogEntryType.Error, 0, 0);
        }
        catch
        {
            // try to write eventlog log, if not succeeded: ignore the error and do nothing
        }
    }
}

sealed class FileAttributeRule : FileRule
{
    public const int HEAD = 2;

    /// <summary>
    /// Only equality and difference are meaningful for attribute sets; other operators reach the
    /// default branch of Matches.
    /// </summary>
    override public int[] SupportedOperators { get { return new int[] { VAR_OP_EQUALS, VAR_OP_DIFFERENT }; } }
    override public string Value { get { return ((uint)att_value).ToString(); } }
    override public string Description
    {
        get
        {
            StringBuilder b = new StringBuilder();
            if (((int)FileAttributes.Normal & (int)att_value) > 0) b.Append(Consts.FILE_ATTRIBUTES_NORMAL + ",");
            if (((int)FileAttributes.Directory & (int)att_value) > 0) b.Append(Consts.FILE_ATTRIBUTES_DIRECTORY + ",");
            if (((int)FileAttributes.ReadOnly & (int)att_value) > 0) b.Append(Consts.FILE_ATTRIBUTES_READONLY + ",");
            if (((int)FileAttributes.Hidden & (int)att_value) > 0) b.Append(Consts.FILE_ATTRIBUTES_HIDDEN + ",");
            if (((int)FileAttributes.System & (int)att_value) > 0) b.Append(Consts.FILE_ATTRIBUTES_SYSTEM + ",");
            if (((int)FileAttributes.Archive & (int)att_value) > 0) b.Append(Consts.FILE_ATTRIBUTE_ARCHIVE + ",");
            if (((int)FileAttributes.Compressed & (int)att_value) > 0) b.Append(Consts.FILE_ATTRIBUTES_COMPRESSED + ",");
            if (((int)FileAttributes.Encrypted & (int)att_value) > 0) b.Append(Consts.FILE_ATTRIBUTES_ENCRYPTED + ",");
            // Each name is followed by a comma; the trailing one is trimmed, e.g. Hidden|ReadOnly
            // gives "ReadOnly,Hidden".
            return b.ToString().Trim().Trim(new char[] { ',' });
        }
    }
    private readonly FileAttributes att_value = FileAttributes.Normal;

    public FileAttributeRule(bool just_declared_arg, int op_arg, string raw_value) : base(just_declared_arg, HEAD, op_arg) {
        // The value is the numeric FileAttributes bit mask as written by Value, e.g. "3" is
        // ReadOnly|Hidden.
        att_value = (FileAttributes)UInt32.Parse(raw_value);
    }

    override public bool Matches(string file_name)
    {
        switch (Operator)
        {
            case VAR_OP_EQUALS:
                return compare_me_with_value(file_name);
            case VAR_OP_DIFFERENT:
                return !compare_me_with_value(file_name);
            default:
                LogWriter.LogWarning("Unknown compare opearation for File Attribute: " + Operator);
                // An unsupported operator logs and counts as a match, so as an include rule it
                // admits every file and as an exclude rule it rejects every file.
                return true;
        }
    }

    bool compare_me_with_value(string file_name)
    {
        bool Satisfied = true;
        FileAttributes file_attributes = LongPathFile.GetAttributes(file_name);
        int fileAttributes = (int)file_attributes;

        // Every attribute bit set in the rule must also be set on the file; extra file bits are
        // ignored. A rule mask with none of these bits matches any file.
        if ((((int)FileAttributes.Normal) & ((int)att_value)) > 0) Satisfied &= (((int)FileAttributes.Normal & fileAttributes) > 0);
        if ((((int)FileAttributes.Directory) & ((int)att_value)) > 0) Satisfied &= (((int)FileAttributes.Directory & fileAttributes) > 0);
        if ((((int)FileAttributes.ReadOnly) & ((int)att_value)) > 0) Satisfied &= (((int)FileAttributes.ReadOnly & fileAttributes) > 0);
        if ((((int)FileAttributes.Hidden) & ((int)att_value)) > 0) Satisfied &= (((int)FileAttributes.Hidden & fileAttributes) > 0);
        if ((((int)FileAttributes.System) & ((int)att_value)) > 0) Satisfied &= (((int)FileAttributes.System & fileAttributes) > 0);
        if ((((int)FileAttributes.Archive) & ((int)att_value)) > 0) Satisfied &= (((int)FileAttributes.Archive & fileAttributes) > 0);
        if ((((int)FileAttributes.Compressed) & ((int)att_value)) > 0) Satisfied &= (((int)FileAttributes.Compressed & fileAttributes) > 0);
        if ((((int)FileAttributes.Encrypted) & ((int)att_value)) > 0) Satisfied &= (((int)FileAttributes.Encrypted & fileAttributes) > 0);

        return Satisfied;
    }
}

sealed class FileDateRule : FileRule
{
    public const int HEAD = 3;

    override public int[] SupportedOperators { get { return new int[] { VAR_OP_EQUALS, VAR_OP_DIFFERENT, VAR_OP_GREATER, VAR_OP_LESS }; } }
    /// <summary>
    /// Stored as the DateTime.ToBinary long so the Kind survives the XML round trip through
    /// FromBinary.
    /// </summary>
    override public string Value { get { return date_value.ToBinary().ToString(); } }
    override public string Description { get { return date_value.ToString(); } }
    private readonly DateTime date_value = DateTime.MinValue;

    public FileDateRule(bool just_declared_arg, int op_arg, string raw_value) : base(just_declared_arg, HEAD, op_arg) {
        date_value = DateTime.FromBinary(long.Parse(raw_value));
    }
    override public bool Matches(string file_name) {

        // Compares the creation time; FileTimeStampRule compares the last write time instead.
        DateTime MyDateTime = LongPathFile.GetCreationTime(file_name);
        switch (Operator) {
            case VAR_OP_GREATER:
                return MyDateTime > date_value;
            case VAR_OP_LESS:
                return MyDateTime < date_value;
            case VAR_OP_EQUALS:
                // Equality is to the exact tick, so a date-only rule value rarely equals a real
                // creation time.
                return MyDateTime == date_value;
            case VAR_OP_DIFFERENT:
                return MyDateTime != date_value;
            default:
                LogWriter.LogWarning("Unknown compare opearation for Date: " + Operator);
                // Unknown operators log and return true, as in the other rules.
                return true;
        }
    }
}

sealed class FileTimeStampRule : FileRule
{
    public const int HEAD = 4;

    private readonly DateTime date_value = DateTime.MinValue;
    override public int[] SupportedOperators { get { return new int[] { VAR_OP_EQUALS, VAR_OP_DIFFERENT, VAR_OP_GREATER, VAR_OP_LESS }; } }
    override public string Value { get { return date_value.ToBinary().ToString(); } }
    override public string Description { get { return date_value.ToString(); } }

    public FileTimeStampRule(bool just_declared_arg, int op_arg, string raw_value) : base(just_declared_arg, HEAD, op_arg) {
        date_value = DateTime.FromBinary(long.Parse(raw_value));
    }

    override public bool Matches(string file_name)
    {
        // Last write time, against the same binary-encoded DateTime as FileDateRule.
        DateTime MyDateTime = LongPathFile.GetLastWriteTime(file_name);

        switch (Operator)
        {
            case VAR_OP_GREATER:
                return MyDateTime > date_value;
            case VAR_OP_LESS:
                return MyDateTime < date_value;
            case VAR_OP_EQUALS:
                return MyDateTime == date_value;
            case VAR_OP_DIFFERENT:
                return MyDateTime != date_value;
            default:
                LogWriter.LogWarning("Unknown compare opearation for DateTime: " + Operator);
                return true;
        }
    }
}

sealed class FileSizeRule : FileRule
{
    public const int HEAD = 1;

    private readonly long num_value;
    override public int[] SupportedOperators { get { return new int[] { VAR_OP_EQUALS, VAR_OP_DIFFERENT, VAR_OP_GREATER, VAR_OP_LESS }; } }
    override public string Value { get { return num_value.ToString(); } }
    override public string Description { get { return ByteSizeFormatter.FormatBytesExact(num_value); } }

    public FileSizeRule(bool just_declared_arg, int op_arg, string raw_value) : base(just_declared_arg, HEAD, op_arg) {
        // Size is in bytes; Description only formats it for display.
        num_value = long.Parse(raw_value);
    }
    override public bool Matches(string file_name) {
        // Directories never match a size rule, whatever the operator, including VAR_OP_DIFFERENT.
        if (LongPathFile.IsDirectory(file_name))
            return false;

        long MyValue = LongPathFile.GetFileSize(file_name);

        switch (Operator)
        {
            case VAR_OP_GREATER:
                return MyValue > num_value;
            case VAR_OP_LESS:
                return MyValue < num_value;
            case VAR_OP_EQUALS:
                return MyValue == num_value;
            case VAR_OP_DIFFERENT:
                return MyValue != num_value;
            default:
                LogWriter.LogWarning("Unknown compare opearation for Number: " + Operator);
                return true;
        }
    }
}

sealed class RegexRule : FileRule
{
    public const int HEAD = 0;

    private readonly GlobRegex regx = new GlobRegex(Consts.DEFAULT_TEXT_SETTINGS);
    private readonly string str_value = Consts.DEFAULT_TEXT_SETTINGS;

    override public int[] SupportedOperators { get { return new int[] { VAR_OP_EQUALS, VAR_OP_DIFFERENT }; } }
    override public string Value { get { return str_value; } }
    override public string Description { get { return Value; } }

    public RegexRule(bool just_declared_arg, int op_arg, string raw_value) : base(just_declared_arg, HEAD, op_arg) {
        str_value = raw_value;
        // Matching ignores case and culture; the field initializers are replaced here, so they
        // apply only if this line throws.
        regx = new GlobRegex(str_value, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
    override public bool Matches(string var_value) {
        switch (Operator)
        {
            case VAR_OP_EQUALS:
                // The pattern is matched against the full path passed to IsIncluded.
                return regx.IsMatch(var_value);
            case VAR_OP_DIFFERENT:
                return !regx.IsMatch(var_value);
            default:
                LogWriter.LogWarning("Unknown compare opearation for Text: " + Operator);
                return true;
        }
    }
}

// Rule set read from the default rules file
sealed class DefaultRuleSet : RuleSet
{
    // Lazy<T> has three characteristics: thread safety, lazy initialization, and exception caching. 
    // The thread-safety guarantee means that if initialization is performed by multiple threads at the same time, all the threads use the same instance of Lazy<T>. 
    // In addition, if the factory method throws an exception, the exception is cached and thrown on every call to Value. 

    private static readonly Lazy<DefaultRuleSet> lazy = new Lazy<DefaultRuleSet>(() => new DefaultRuleSet());
    
    public static DefaultRuleSet Instance { get { return lazy.Value; } }

    /// <summary>
    /// AppSettings.Instance is read on first use of Instance; if this throws, Lazy caches the
    /// exception and every later access rethrows it.
    /// </summary>
    private DefaultRuleSet() : base(Path.Combine(AppSettings.Instance.DirectoryPath, Consts.CLOUDFRONT_CONF_FILE)) {
    }
}

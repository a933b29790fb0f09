/// <summary>
/// Plain constants of the file rules and the event log source.
/// </summary>
internal static class Consts
{
    public const string VERSION = "1.0";

    public const string AWS_SIGN_CHAR = "*";

    public const string CLOUDFRONT_CONF_FILE = "rules.xml";

    public const string DEFAULT_TEXT_SETTINGS = "*";

    public const string FILE_ATTRIBUTES_NORMAL = "Normal";
    public const string FILE_ATTRIBUTES_DIRECTORY = "Directory";
    public const string FILE_ATTRIBUTES_READONLY = "ReadOnly";
    public const string FILE_ATTRIBUTES_HIDDEN = "Hidden";
    public const string FILE_ATTRIBUTES_SYSTEM = "System";
    public const string FILE_ATTRIBUTE_ARCHIVE = "Archive";
    public const string FILE_ATTRIBUTES_COMPRESSED = "Compressed";
    public const string FILE_ATTRIBUTES_ENCRYPTED = "Encrypted";
}

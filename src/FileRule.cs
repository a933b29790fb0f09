using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

// ******************************************************************************
//
// Base class of a single file rule, read from the XML rules file
// Being generated for each rule type ( e.g RegexRule, FileSizeRule )
//
// ******************************************************************************
abstract class FileRule
{
    // Compare operators
    protected const int VAR_OP_GREATER = 0;
    protected const int VAR_OP_LESS = 1;
    protected const int VAR_OP_EQUALS = 2;
    protected const int VAR_OP_DIFFERENT = 3;

    // Every rule inherited class MUST implement the following:

    // Which compare operators this rule supports:
    public abstract int[] SupportedOperators { get; }

    // How to produce string representation
    public abstract string Value { get; }

    // How to produce human readable representation
    public abstract string Description { get; }

    // How to check a file against the rule
    public abstract bool Matches(string file_name);
    // -------------------

    protected int Kind;
    protected int Operator = VAR_OP_EQUALS;
    public bool IsEnabled = true;

    // Here's the constructor
    public FileRule(bool just_declared_arg, int head_arg, int op_arg)
    {
        // The XML attribute just_declared becomes IsEnabled, so a rule written with
        // just_declared="false" is loaded but ignored when matching.
        IsEnabled = just_declared_arg;
        Kind = head_arg;
        Operator = op_arg;
    }

    // Raw rule read from XML file comes as XmlNode instance that holds the rule inside
    public static FileRule FromXml(XmlNode node)
    {
        // All four attributes are required; a missing one throws here, and a bad bool or int fails
        // to parse, so one broken node aborts loading its whole section.
        bool just_declared_arg = bool.Parse(node.Attributes["just_declared"].InnerText);
        string value = node.Attributes["value"].InnerText;
        int head = int.Parse(node.Attributes["head"].InnerText);
        int op_arg = int.Parse(node.Attributes["op"].InnerText);
        switch (head)
        {
            // Node holding the rule object must have 'head' attribute that tells: which rule type should be created in the code
            case RegexRule.HEAD:
                return new RegexRule(just_declared_arg, op_arg, value);
            case FileSizeRule.HEAD:
                return new FileSizeRule(just_declared_arg, op_arg, value);
            case FileAttributeRule.HEAD:
                return new FileAttributeRule(just_declared_arg, op_arg, value);
            case FileDateRule.HEAD:
                return new FileDateRule(just_declared_arg, op_arg, value);
            case FileTimeStampRule.HEAD:
                return new FileTimeStampRule(just_declared_arg, op_arg, value);
        }
        // An unknown head yields null, which lands in the rule array; IsIncluded reads IsEnabled
        // on each element, so such an entry would throw there.
        LogWriter.LogWarning("Found unknown head: " + head);
        return null;
    }
}

// Parent rule set class, holds include and exclude rules and the XML file where they are persisted
abstract class RuleSet
{
    private readonly string SETTINGS_PATH;               // Location of the settings file
    private static readonly string NODE = "Global";      // Node name for the part of the file holding the exclude rules
    private static readonly string BODY = "Local";       // Node name for the part of the file holding the include rules

    private object settings_lock = new Object();         // Lock for rules collection
    private FileRule[] LocalSettings = new FileRule[0];  // A file must match one of the enabled rules, if any is enabled
    private FileRule[] GlobalSettings = new FileRule[0]; // A file matching one of the enabled rules is excluded

    public RuleSet(string SETTINGS_PATH)
    {
        this.SETTINGS_PATH = SETTINGS_PATH;
        // Parse include and exclude rules at the initialization
        ParseSettings();
    }

    public bool IsIncluded(string file_path)
    {
        lock (settings_lock)
        {
            // Include rules: when at least one is enabled, the file must match one of them; with
            // none enabled every file passes this step.
            IEnumerable<FileRule> enabled = LocalSettings.Where(local => local.IsEnabled);
            if (enabled.Any() && !enabled.Any(local => local.Matches(file_path))) return false;
        }

        lock (settings_lock)
        {
            // Exclude rules are checked only after the include step; any enabled match rejects the
            // file even if it was included.
            if (GlobalSettings.Any(global => global.IsEnabled && global.Matches(file_path))) return false;
        }

        return true;
    }

    private void ParseSettings()
    {
        // With no settings file both arrays stay empty, so IsIncluded returns true for every path.
        if (!LongPathFile.FileExists(this.SETTINGS_PATH)) { 
            return; 
        }

        try {
            // The include list lives under the Local node and the exclude list under Global;
            // either may be absent, leaving that array empty.
            XmlElement root = XmlLoader.Load(this.SETTINGS_PATH).DocumentElement, local = root[BODY], global;

            if (local != null) { 
                // The new array is built first and swapped in under the lock, so readers see
                // either the old or the full new list.
                lock (settings_lock) { LocalSettings = local.ChildNodes.Cast<XmlNode>().Select(node => FileRule.FromXml(node)).ToArray(); } 
            }

            global = root[NODE];

            if (global != null) { 
                lock (settings_lock) { GlobalSettings = global.ChildNodes.Cast<XmlNode>().Select(node => FileRule.FromXml(node)).ToArray(); } 
            }
        } catch (Exception ex) { 
            // On any parse error the sets keep whatever was assigned before the failure; an error
            // in Global leaves already loaded Local rules in place.
            LogWriter.LogWarning(string.Format("Error at ParseSettings: {0}", ex)); 
        }
    }
}

using System;
using System.IO;

sealed class CreateRuleCommand : PolicyCommandBase
{
    public override string Name { get { return StringTable.Get(46713); } }

    protected override void WriteHelp()
    {
        ConsoleOutput.Usage(string.Concat(new string[] { StringTable.Get(46826), Name, StringTable.Get(48935), ArgumentSyntax(StringTable.Get(48957)), StringTable.Get(49050), Indent, StringTable.Get(41526), Indent, StringTable.Get(41664), Indent, StringTable.Get(42262), Indent, StringTable.Get(42362), Indent, StringTable.Get(42439), Indent, StringTable.Get(42000) }));
    }

    private Policy ReadPolicy(string[] argv)
    {
        string text = ReadPolicyArgument(argv);
        if (text == null)
            return new Policy { Enabled = false };
        return Policy.Parse(text);
    }

    private RuleSet[] ReadRules(string[] argv, out uint error)
    {
        error = 0u;
        string path = GetOption(argv, StringTable.Get(42066));
        if (path == null)
            return new RuleSet[0];

        if (string.IsNullOrWhiteSpace(path))
        {
            Log.Error(StringTable.Get(42121));
            error = 87u;
            return new RuleSet[0];
        }

        if (!File.Exists(path))
        {
            Log.Error(string.Concat(StringTable.Get(42788), path));
            error = 87u;
            return new RuleSet[0];
        }

        try
        {
            return RuleSet.Parse(File.ReadAllText(path));
        }
        catch (Exception ex)
        {
            Log.Error(string.Concat(StringTable.Get(42949), ex.Message));
            error = 87u;
            return new RuleSet[0];
        }
    }

    protected override uint ExitCode { get { return 5u; } }

    protected override uint Execute(string[] argv)
    {
        bool force;
        if (!ValidateArguments(argv, out force))
            return 87u;

        if (argv[4].IndexOfAny(new char[] { '*', '?' }) > -1)
        {
            Log.Error(StringTable.Get(42531));
            return 87u;
        }

        PolicyRule rule = new PolicyRule();
        rule.Bucket = argv[3].TrimEnd(new char[] { '\\', '"' });
        rule.Prefix = argv[4].TrimEnd(new char[] { '\\', '"' });
        rule.Policy = ReadPolicy(argv);
        uint error;
        rule.Rules = ReadRules(argv, out error);

        if (error != 0u)
            return error;
        return ApplyRule(rule, false, force);
    }
}

sealed class UpdateRuleCommand : PolicyCommandBase
{
    public override string Name { get { return StringTable.Get(46786); } }

    protected override void WriteHelp()
    {
        ConsoleOutput.Usage(string.Concat(new string[] { StringTable.Get(47531), ArgumentSyntax(StringTable.Get(47597)), StringTable.Get(47147), Indent, StringTable.Get(42082), Indent, StringTable.Get(44836), Indent, StringTable.Get(44869), Indent, StringTable.Get(55306) }));
    }

    protected override uint ExitCode { get { return 4u; } }

    protected override uint Execute(string[] argv)
    {
        bool force;
        if (!ValidateArguments(argv, out force))
            return 87u;

        PolicyRule rule;
        if (!RuleParser.TryParse(argv[3], out rule))
            return 87u;

        string policyText = ReadPolicyArgument(argv);
        if (policyText != null)
            rule = WithPolicy(rule, Policy.Parse(policyText));

        Log.Info(string.Concat(StringTable.Get(56251), rule.Describe()));
        return ApplyRule(rule, true, force);
    }

    private static PolicyRule WithPolicy(PolicyRule rule, Policy policy)
    {
        return new PolicyRule { Id = rule.Id, Status = rule.Status, Bucket = rule.Bucket, Prefix = rule.Prefix, Policy = policy, Rules = rule.Rules };
    }
}

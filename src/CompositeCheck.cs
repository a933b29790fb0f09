/*
 * Checks a pairing of two buckets in three steps and stops at the first failure. First, the flag
 * on the bucket named by _auth.First must be enabled. Second, that bucket's content must hold both
 * condition kinds; if either is missing, they are added and written back. Third, the value read
 * for bs_ must equal the value read for _auth.First. Both values are read lazily through
 * XmlValueRead and cached in fields, so each is fetched once per instance unless a read yields an
 * empty string.
 */
using System;
using System.Linq;

internal sealed class CompositeCheck : JobBase
{
    private readonly AuthInfo _auth;

    /// <summary>
    /// Null or empty means not yet read, so an empty result is read again on the next access.
    /// </summary>
    private string _sourceValue;

    private string _targetValue;

    protected override string Label() => ResourceLoader.LookupString(79950) + bs_;

    private string SourceValue
    {
        get
        {
            if (string.IsNullOrEmpty(_sourceValue))
            {
                var read = new XmlValueRead(bs_) { ha = ha };
                read.Execute();

                _sourceValue = read.Value;
            }

            return _sourceValue;
        }
    }

    private string TargetValue
    {
        get
        {
            if (string.IsNullOrEmpty(_targetValue))
            {
                var read = new XmlValueRead(_auth.First) { ha = ha };
                read.Execute();

                _targetValue = read.Value;
            }

            return _targetValue;
        }
    }

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        al(_auth.ToMarkup());

        ax(ResourceLoader.LookupString(80082) + bs_);

        // Each step in Verify throws on failure, so Execute returns normally only when every check
        // passed.
        Verify();
    }

    private void EnsureFlagEnabled()
    {
        var check = new FlagCheck(_auth.First) { ha = ha };
        check.Execute();

        if (!check.IsEnabled)
        {
            throw new Exception(ResourceLoader.LookupString(80039));
        }
    }

    private void EnsureConditions()
    {
        var request = new ContentRequest(_auth.First) { ha = ha };
        request.Execute();

        if (HasBothKinds(request.Content.Conditions))
        {
            return;
        }

        // Both kinds are appended whenever either one is missing, so a kind that is already
        // present gains a second entry; the updated content is then written back.
        request.Content.Conditions = request.Content.Conditions
            .Concat(new[]
            {
                new Condition { Target = new Endpoint(), Kind = 1 },
                new Condition { Target = new Endpoint(), Kind = 2 }
            })
            .ToArray();

        new ContentUpdateRequest(_auth.First, request.Content) { Instance = ha }.Execute();
    }

    private bool HasBothKinds(Condition[] conditions)
    {
        // Only conditions whose target type is 3 count. For example, kinds 1 and 2 on type 3 give
        // true, while kind 2 on any other type leaves hasSecond false.
        var matching = conditions.Where(condition => 3 == condition.Target.Type);

        bool hasFirst = matching.Any(condition => 1 == condition.Kind);
        bool hasSecond = matching.Any(condition => 2 == condition.Kind);

        return hasFirst & hasSecond;
    }

    private void EnsureValuesMatch()
    {
        // Ordinal string comparison; the getters may trigger reads here, the source value first.
        if (SourceValue != TargetValue)
        {
            throw new Exception(ResourceLoader.LookupString(80025));
        }
    }

    private void Verify()
    {
        EnsureFlagEnabled();
        EnsureConditions();
        EnsureValuesMatch();
    }
}

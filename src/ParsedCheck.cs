using System.Net;

/// <summary>
/// Reads a flag from the bucket; IsEnabled also needs the policy not to be locked.
/// </summary>
internal sealed class ParsedCheck : JobBase, INamedFlag
{
    private ParsedResult _result;

    protected override string Label() => ResourceLoader.LookupString(57266) + bs_;

    string INamedFlag.Label => ResourceLoader.LookupString(57232);

    /// <summary>
    /// Throws if Execute has not set _result, including after the tolerated error.
    /// </summary>
    public bool IsEnabled => _result.Flagged && !ItemLoader.b.Lookup(ha, bs_).bct;

    public override void Execute()
    {
        if (IsCancelled) return;

        aw();

        try
        {
            _result = ParsedResult.Parse(aj());
        }
        catch (WebException ex)
        {
            an(ex);

            if (ResourceLoader.LookupString(56903) != hb)
            {
                throw;
            }

            return;
        }

        // _result is set here, since the tolerated error returns above.
        ax(ResourceLoader.LookupString(56894) + bs_ + ResourceLoader.LookupString(56846) + string.Format(ResourceLoader.LookupString(56844), _result.Flagged));
    }

    private class ParsedResult
    {
        public bool Flagged;

        internal static ParsedResult Parse(string text)
        {
            // A missing element makes the indexer return null and throw; text other than "true" or
            // "false" makes bool.Parse throw.
            return new ParsedResult { Flagged = bool.Parse(XmlLoader.Load(text).Root[ResourceLoader.LookupString(57084)].InnerText) };
        }
    }
}

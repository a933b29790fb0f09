/*
 * Reads BucketName's text and parses one boolean element from its XML. It exposes IsEnabled as
 * that boolean combined with the item not being lock-enabled. One WebException error code is
 * tolerated, leaving no result and logging no summary; other WebExceptions are rethrown.
 */
using System.Net;

internal sealed class ParsedCheck : JobBase, INamedFlag
{
    private ParsedResult _result;

    protected override string Label() => ResourceLoader.LookupString(57266) + BucketName;

    string INamedFlag.Label => ResourceLoader.LookupString(57232);

    /// <summary>
    /// True only when the parsed flag is true and ItemLoader's item for this Account and bucket has
    /// LockEnabled false. _result is set only by a successful Execute.
    /// </summary>
    public bool IsEnabled => _result.Flagged && !ItemLoader.Instance.Lookup(Account, BucketName).LockEnabled;

    public override void Execute()
    {
        if (IsCancelled) return;

        Begin();

        try
        {
            _result = ParsedResult.Parse(GetText());
        }
        catch (WebException ex)
        {
            ReadError(ex);

            if (ResourceLoader.LookupString(56903) != ErrorCode)
            {
                throw;
            }

            return;
        }

        // _result is set here, since the tolerated error returns above.
        LogSummary(ResourceLoader.LookupString(56894) + BucketName + ResourceLoader.LookupString(56846) + string.Format(ResourceLoader.LookupString(56844), _result.Flagged));
    }

    private class ParsedResult
    {
        public bool Flagged;

        internal static ParsedResult Parse(string text)
        {
            // bool.Parse accepts only true or false, ignoring case and surrounding whitespace, and
            // throws FormatException for any other text.
            return new ParsedResult { Flagged = bool.Parse(XmlLoader.Load(text).DocumentElement[ResourceLoader.LookupString(57084)].InnerText) };
        }
    }
}

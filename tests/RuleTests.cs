using System.Collections.Generic;
using Xunit;

public class RuleTests
{
    [Fact]
    public void GlobRegexEscapesThePatternBeforeSwappingInTheWildcards()
    {
        // The stand-in turns every hidden token into "s" + id; the wildcard token s40335 becomes
        // the regex of s36345, while a dot in the pattern stays a literal dot.
        var glob = new GlobRegex("a.b" + ResourceLoader.LookupString(40335));
        Assert.Matches(glob, "s40370a.bs36345s36321");
        Assert.DoesNotMatch(glob, "s40370axbs36345s36321");
    }

    [Fact]
    public void DictionaryMapLooksUpBothWaysAndFallsBackToItsDefaults()
    {
        var map = new DictionaryMap<int, string>(new Dictionary<int, string> { { 1, "one" }, { 2, "two" } }, -1, "none");
        Assert.Equal("two", map[2]);
        Assert.Equal(1, map["one"]);
        Assert.Equal("none", map[3]);
        Assert.Equal(-1, map["three"]);
    }

    [Fact]
    public void CaseAwareMapIgnoresCaseOnlyWhenAskedAndThrowsOnMissesWhenAsked()
    {
        var map = new CaseAwareMap<int>(new Dictionary<int, string> { { 1, "One" } }, 0, "none");
        Assert.Equal(0, map["ONE"]);
        map.ignoreCase = true;
        Assert.Equal(1, map["ONE"]);
        map.throwOnMissing = true;
        Assert.Throws<System.Exception>(() => map.GetKey("two"));
        Assert.Throws<System.Exception>(() => map.GetValue(2));
    }

    [Fact]
    public void SplitCommasTrimsThePartsAndDropsEmptyOnes()
    {
        Assert.Equal(new[] { "a=1", "b=2" }, " a=1 ,, b=2,".SplitCommas());
    }
}

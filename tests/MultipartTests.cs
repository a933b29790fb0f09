using System.Linq;
using System.Xml.Linq;
using Xunit;
using static Cli;

public class MultipartTests
{
    // The upload completes only with parts 1..N of the right lengths, and its body lists them by
    // number whatever order they were recorded in; a part resent under its number replaces the old.
    [Fact]
    public void CompleteBodyListsEveryPartByNumber()
    {
        var session = new SyncSession(new LocalCopyTask[3], 25L);
        session.AddEntry(new ItemRecord2(3L, 5L, "c"));
        session.AddEntry(new ItemRecord2(1L, 10L, "a"));
        session.AddEntry(new ItemRecord2(2L, 9L, "stale"));
        Assert.False(session.ContainsEntry(2L, 10L));
        Assert.False(session.IsComplete);

        session.AddEntry(new ItemRecord2(2L, 10L, "b"));
        Assert.True(session.ContainsEntry(2L, 10L));
        Assert.True(session.IsComplete);

        var parts = XDocument.Parse(session.Describe()).Root.Elements(T(77093)).ToArray();
        Assert.Equal(new[] { "1", "2", "3" }, parts.Select(p => p.Element(T(77102)).Value));
        Assert.Equal(new[] { "a", "b", "c" }, parts.Select(p => p.Element(T(77222)).Value));
    }
}

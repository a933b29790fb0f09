using Xunit;
using static Cli;

public class SettingsTests
{
    [Fact]
    public void SetStoresTheValueAndANewProcessReadsItBack()
    {
        string home = NewHome();
        Assert.Equal(0, Run(home, out _, T(19305), T(19288), T(29112), "Private"));
        Assert.Equal(0, Run(home, out string output, T(19305), T(19288), T(29167)));
        Assert.Equal("Private", output.Trim());
    }

    [Fact]
    public void ShowListsEverySettingOfTheGroupWithItsValue()
    {
        Assert.Equal(0, Run(NewHome(), out string output, T(18757), T(28757)));
        Assert.Contains(T(18762), output);
        Assert.Contains(T(18490), output);
        Assert.Contains(T(31812), output);
        Assert.DoesNotContain(T(28753), output);
    }

    [Fact]
    public void ApplySetsTheKnownNamesInMegabytesAndWarnsAboutTheOthers()
    {
        string home = NewHome();
        Assert.Equal(0, Run(home, out string output, T(18635), T(28753), T(18194) + "=32," + T(17837) + "=8,unknown=1"));
        Assert.Contains("unknown", output);
        Run(home, out output, T(18635), T(18194), T(29167));
        Assert.Equal("32", output.Trim());
        Run(home, out output, T(18635), T(17837), T(29167));
        Assert.Equal("8", output.Trim());
    }

    [Fact]
    public void MistakesGiveTheirExitCodes()
    {
        string home = NewHome();
        Assert.Equal(160, Run(home, out _, T(19305), "unknown"));
        Assert.Equal(22, Run(home, out _, T(19305), T(19288), "unknown"));
        Assert.Equal(160, Run(home, out _, T(19305), T(19288), T(29112)));
        Assert.Equal(160, Run(home, out _, T(18635), T(28753), "unknown=1"));
    }
}

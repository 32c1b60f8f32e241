/*
 * Boots the game through the test host and checks the title screen: it opens with no logged error,
 * a first install seeds starting settings that a second boot on the same save keeps, and with the
 * time service off no setting is seeded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootReachesTheTitleWithNoErrorLogged()
    {
        TestGame.Boot();
        Assert.NotNull(TestGame.Window<Window_Start>());
        Assert.Null(TestGame.Window<LogoTransition>());
        Assert.Empty(StandInEngine.Errors);
        Assert.Contains("Window_Start", GameHost.Show());
    }

    [Fact]
    public void FirstInstallTakesItsStartingValuesFromTheTimeServiceAndALaterLaunchKeepsThem()
    {
        TestGame.Boot();
        Assert.Equal("110", TestGame.Setting("HP"));
        Assert.Equal("5", TestGame.Setting("Gold"));
        Assert.Equal("2", TestGame.Setting("MaxAnalyzeQueue"));
        Assert.Equal("1", TestGame.Setting("OpenSound"));
        long installed = long.Parse(TestGame.Setting("InstallTime"));
        // The install time must fall within a day either side of now, by the same Timestamp clock.
        Assert.InRange(installed, Norvario.SDK.Tools.Timestamp() - 24 * 3600, Norvario.SDK.Tools.Timestamp() + 24 * 3600);

        GameDataManager.Gold = 7;
        // Rebooting on the same save must keep Gold at 7 and the first install time rather than
        // reseed them.
        TestGame.Boot(TestGame.Save);
        Assert.Equal("7", TestGame.Setting("Gold"));
        Assert.Equal(installed.ToString(), TestGame.Setting("InstallTime"));
    }

    [Fact]
    public void WithTheTimeServiceDownTheTitleStillShowsAndNothingIsSeeded()
    {
        TestGame.Boot(timeService: false);
        Assert.NotNull(TestGame.Window<Window_Start>());
        Assert.Null(TestGame.Setting("HP"));
        Assert.Null(TestGame.Setting("InstallTime"));
    }
}

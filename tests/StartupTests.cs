using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class StartupTests
{
    [Fact]
    public void BvcIsReadAndLoggedBeforeTheFirstScene()
    {
        Play.Scene("Menu");
        Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "BVCText.txt")), ReadLoadBVC.BVC);
        var start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location + " Menu 0.1") { RedirectStandardOutput = true };
        using Process run = Process.Start(start);
        string output = run.StandardOutput.ReadToEnd();
        Assert.True(run.WaitForExit(30000));
        Assert.StartsWith("BVC: " + ReadLoadBVC.BVC + "\n", output);
    }

    [Fact]
    public void VungleSettingsLoadOnce()
    {
        Assert.NotNull(VungleSettings.Instance);
        Assert.Same(VungleSettings.Instance, VungleSettings.Instance);
    }

    [Fact]
    public void SwitcherSettingsLoadOnce()
    {
        Assert.NotNull(SwitcherSettings.Instance);
        Assert.Same(SwitcherSettings.Instance, SwitcherSettings.Instance);
    }
}

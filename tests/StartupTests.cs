/*
 * Checks that ReadLoadBVC.BVC equals the BVCText.txt resource beside the test binaries, and that
 * VungleSettings and SwitcherSettings each return the same non-null instance on repeated reads.
 */
using System;
using System.IO;
using Xunit;

public class StartupTests
{
    [Fact]
    public void BvcIsReadFromItsResource()
    {
        Play.Scene("Menu");
        Assert.Equal(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "BVCText.txt")), ReadLoadBVC.BVC);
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

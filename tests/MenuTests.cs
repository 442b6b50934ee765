/*
 * Runs the Menu scene for six seconds and checks that both the EnteredMainMenu analytics event and
 * its Google Analytics hit were logged.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuLogsEnteredMainMenuEventAndHit()
    {
        Play.Scene("Menu");
        Host.Run(6f);
        Assert.True(Play.Logged("Analytics event EnteredMainMenu {}"));
        Assert.True(Play.Logged("GoogleAnalytics hit: Menu, EnteredMainMenu, , 0"));
    }
}

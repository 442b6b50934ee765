/*
 * Drives the save-life panel that opens when the Horde player takes lethal damage. Down loads the
 * scene, optionally sets a LaunchController flag, steps once and deals 100 damage. The tests check
 * that saving heals, lifts a fallen player, restores time, counts the ad and grants brief
 * invulnerability. They also check that buttons ignore presses early in each showing, that the
 * purchase flags skip the ad, and that declining counts a death and changes scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveLifeTests
{
    static FPSPlayer Player => Object.FindObjectOfType<FPSPlayer>();
    static UIManager UI => Object.FindObjectOfType<UIManager>();

    /// <summary>
    /// flag names a LaunchController field that is set to true before the first step.
    /// </summary>
    static SaveLifeScript Down(string flag = null)
    {
        Play.Scene("Horde");
        if (flag != null)
            Host.Set(Object.FindObjectOfType<LaunchController>(), flag, true);
        Host.Step();
        Player.ApplyDamage(100f);
        return UI.saveLifePanel.GetComponent<SaveLifeScript>();
    }

    [Fact]
    public void SaveLifeHealsShieldsAndReportsTheAd()
    {
        SaveLifeScript save = Down();
        Assert.True(save.gameObject.activeSelf);
        // The open panel pauses the game with a time scale of 0.
        Assert.Equal(0f, Time.timeScale);
        // A player at y -50 who reports falling is expected to be put back at Vector3.up when
        // saved.
        Player.transform.position = Vector3.down * 50f;
        save.FallingDown();
        // Runs past the one-second button lock while the time scale is still 0.
        Host.Run(1.1f);
        GameObject.Find("SaveLifeButton").GetComponent<Button>().onClick.Invoke();

        Assert.Equal(100f, Player.hitPoints);
        Assert.Equal(Vector3.up, Player.transform.position);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(save.gameObject.activeSelf);
        Assert.Equal(1, UI.AdsCount);
        Assert.Equal(1, Object.FindObjectOfType<LevelAnalytics>().deathAds);
        Assert.Equal(1, AnalyticsManager.Instance.m_NumberOfDeathWatches);
        Assert.True(Play.Logged("Advertisement shown: Ad5Death"));
        Assert.True(Play.Logged("GoogleAnalytics hit: DeathVideos, Watched, Level, 1"));
        // Invulnerability after the save is still on at 1.9 s and off by 2.1 s.
        Host.Run(1.9f);
        Assert.True(UI.invulnerabilityPanel.activeSelf);
        Host.Run(0.2f);
        Assert.False(UI.invulnerabilityPanel.activeSelf);
    }

    [Fact]
    public void ButtonsDoNothingForOneRealSecondOfEachShowing()
    {
        SaveLifeScript save = Down();
        // Two rounds show the lock applies to every showing of the panel, not only the first.
        for (int i = 0; i < 2; i++)
        {
            // At 0.9 s both buttons are ignored: the panel stays up and hit points stay 0.
            Host.Run(0.9f);
            save.SaveLife();
            save.DontSave();
            Assert.True(save.gameObject.activeSelf);
            Assert.Equal(0f, Player.hitPoints);
            Host.Run(0.2f);
            save.SaveLife();
            Assert.False(save.gameObject.activeSelf);
            // Waits out the invulnerability so the next 100 damage downs the player again.
            Host.Run(2.1f);
            Player.ApplyDamage(100f);
        }
        // Both downs were saved, so no death may be logged.
        Assert.False(Play.Logged("Player died"));
    }

    [Theory]
    [InlineData("NoAds")]
    [InlineData("IAPLife")]
    public void PurchaseContinuesForFreeWithoutAdOrReport(string flag)
    {
        SaveLifeScript save = Down(flag);
        Host.Run(1.1f);
        // With NoAds or IAPLife set, the panel offers a free continue; saving heals but shows no
        // ad and counts nothing.
        Assert.Equal("Continue for free!", GameObject.Find("SaveText").GetComponent<Text>().text);
        save.SaveLife();
        Assert.Equal(100f, Player.hitPoints);
        Assert.Equal(0, AnalyticsManager.Instance.m_NumberOfDeathWatches);
        Assert.Equal(0, Object.FindObjectOfType<LevelAnalytics>().deathAds);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Advertisement") || l.Contains("DeathVideo"));
    }

    [Theory]
    [InlineData(0, "Menu")]
    [InlineData(1, "Horde")]
    public void DontSaveCountsTheDeathAndLeaves(int bullets, string scene)
    {
        SaveLifeScript save = Down();
        // PowerUp.bullet decides where DontSave goes: 0 expects Menu, 1 a reload of Horde, and
        // either way it ends at 0.
        PowerUp.bullet = bullets;
        // Turned on so the test can show DontSave hides it.
        UI.invulnerabilityPanel.SetActive(true);
        Host.Run(1.1f);
        save.DontSave();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UI.invulnerabilityPanel.activeSelf);
        Assert.Equal(1, AnalyticsManager.Instance.m_NumberOfDeaths);
        Host.Step();
        // The log keeps every load since the reset, so the first entry is the initial Horde load.
        Assert.Equal(new[] { "Loaded scene Horde", "Loaded scene " + scene }, Host.Log.Where(l => l.StartsWith("Loaded scene")));
        Assert.Equal(0, PowerUp.bullet);
        PowerUp.PlayerDied();
    }
}

/*
 * Drives AnalyticsManager and LevelAnalytics through Host and checks what each report writes to
 * Host.Log. Each report appears as one "Analytics event" line plus one "GoogleAnalytics hit" line
 * per value. The first test spans two runs that share a temporary prefs file. The second builds a
 * minimal scene through the Level helper, and the theory clicks menu buttons in the Menu scene.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnalyticsTests
{
    [Fact]
    public void VideoTotalsCarryOverToTheNextRunAndLevelCountsClearOnLoad()
    {
        // The prefs path is swapped to a temp file only after the first Menu scene is set up. The
        // second run then reads back whatever the first run kept at Quit, and the old path is
        // restored at the end.
        string old = Host.PrefsPath, prefs = Path.GetTempFileName();
        Play.Scene("Menu");
        Host.PrefsPath = prefs;
        Host.Step();
        AnalyticsManager.Instance.IncrementDeathWatches();
        AnalyticsManager.Instance.IncrementAmmoWatches();
        AnalyticsManager.Instance.IncrementPowerUpWatches();
        Host.Quit();

        Play.Scene("Menu");
        Host.Step();
        AnalyticsManager analytics = AnalyticsManager.Instance;
        analytics.IncrementDeathWatches();
        analytics.IncrementAmmoWatches();
        analytics.IncrementPowerUpWatches();
        analytics.SendOffDeathVideos();
        analytics.SendOffAmmoVideos();
        analytics.SendOffPowerUpVideos();
        // Total 2 is one watch from each run, while Session and Level are 1 because they count
        // only this run's single increment. PowerUp reports no Level count.
        Assert.True(Play.Logged("Analytics event DeathVideoWatched {Total: 2, Session: 1, Level: 1}"));
        Assert.True(Play.Logged("Analytics event AmmoVideoWatched {Total: 2, Session: 1, Level: 1}"));
        Assert.True(Play.Logged("Analytics event PowerUpVideoWatched {Total: 2, Session: 1}"));
        foreach (string hit in new[] { "DeathVideos, Watched, Total, 2", "DeathVideos, Watched, Session, 1", "DeathVideos, Watched, Level, 1",
            "AmmoVideos, Watched, Total, 2", "AmmoVideos, Watched, Session, 1", "AmmoVideos, Watched, Level, 1",
            "PowerUpVideos, Watched, Total, 2", "PowerUpVideos, Watched, Session, 1" })
            Assert.True(Play.Logged("GoogleAnalytics hit: " + hit), hit);

        // Keeping the same instance through Host.Load lets its fields be read after the reload.
        // The expected values show totals and session counts surviving, while each per-level watch
        // count drops from 1 to 0.
        Object.DontDestroyOnLoad(analytics);
        Host.Load("Menu");
        Assert.Equal(new[] { 2, 1, 0, 2, 1, 0 }, new[] { analytics.m_DeathVideosWatchedTotal, analytics.m_DeathVideosWatchedSession, analytics.m_NumberOfDeathWatches,
            analytics.m_AmmoVideosWatchedTotal, analytics.m_AmmoVideosWatchedSession, analytics.m_NumberOfAmmoWatches });
        Host.Reset();
        Host.PrefsPath = old;
        File.Delete(prefs);
    }

    [Fact]
    public void LevelReportsStartTimeAndSummaryUntilCompleted()
    {
        LevelAnalytics level = Level();
        Host.Run(2.5f);
        Object.Destroy(level.gameObject);
        Host.Step();
        Assert.True(Play.Logged("Analytics event HordeStarted {}"));
        // LevelTime is matched as a prefix so the digits after 2.5 don't matter. The matching hit
        // further down shows the time as 2 in its value column.
        Assert.Contains(Host.Log, l => l.StartsWith("Analytics event Horde_Played {DeathWatches: 0, AmmoWatches: 0, LevelTime: 2.5"));
        foreach (string hit in new[] { "LevelStarted, HordeStarted, , 0", "LevelPlayed, Horde_Played, , 0", "DeathVideos, Watched, Horde_Played, 0",
            "LevelTime, LevelTime, Horde_Played, 2", "isLevelFinished, False, , 0", "AmmoVideos, Watched, Horde_Played, 0" })
            Assert.True(Play.Logged("GoogleAnalytics hit: " + hit), hit);

        // Second pass: the level is marked finished and completed before time runs. The LevelTime
        // hit of 0, although 2.5 s pass afterwards, shows the time is expected to be taken at
        // completion. Assert.Single expects one Horde_Played event, not one from SendAnalytics
        // plus one from the destroy.
        level = Level();
        level.isLevelfinished = true;
        level.OnLevelCompleted();
        Host.Run(2.5f);
        level.SendAnalytics();
        Object.Destroy(level.gameObject);
        Host.Step();
        Assert.True(Play.Logged("Analytics event HordeCompleted {}"));
        Assert.True(Play.Logged("GoogleAnalytics hit: LevelTime, LevelTime, Horde_Played, 0"));
        Assert.Single(Host.Log, l => l.StartsWith("Analytics event Horde_Played"));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
    }

    /// <summary>
    /// Resets the host and defines a Level scene holding an AnalyticsManager wired to a
    /// GoogleAnalyticsV4 on the same object, so hits get logged, plus a LevelAnalytics with
    /// levelName Horde. The "Horde" prefix of HordeStarted and Horde_Played comes from that name.
    /// </summary>
    static LevelAnalytics Level()
    {
        Host.Reset();
        Host.Scene("Level", () =>
        {
            GameObject manager = Scenes.Make("AnalyticsManager");
            manager.AddComponent<AnalyticsManager>().googleAnalytics = manager.AddComponent<GoogleAnalyticsV4>();
            Scenes.Add<LevelAnalytics>("LevelAnalytics").levelName = "Horde";
        });
        Host.Load("Level");
        return Object.FindObjectOfType<LevelAnalytics>();
    }

    [Theory]
    [InlineData("WeaponStoreButton", "EnteredWeaponsstore")]
    [InlineData("VehicleModeButton", "EnteredVehicleMode")]
    [InlineData("AssaultModeButton", "EnteredAssaultMode")]
    [InlineData("SniperModeButton", "EnteredSniperMode")]
    [InlineData("AdPowerUpButton", "AdPowerUp")]
    public void MenuButtonSendsItsEventToBoth(string button, string name)
    {
        Play.Scene("Menu");
        Host.Step();
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        Host.Run(6f);
        Assert.True(Play.Logged("Analytics event " + name + " {}"));
        // Menu is the hit's category, the label is empty and the value is 0 for every button.
        Assert.True(Play.Logged("GoogleAnalytics hit: Menu, " + name + ", , 0"));
    }
}

/*
 * Plays the Horde scene's ten-wave mode and checks spawn counts, wave text, pickup placement,
 * analytics reports and UI toggles. Kill deals lethal damage to every Stats under EnemyManager
 * until a condition holds. Spawns counts "enemy type" log lines, which the tests treat as one line
 * per spawned enemy. Host.Set overwrites named private fields on the horde manager or a prefab
 * before waves run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OffScreenStuff;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HordeTests
{
    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static int Spawns => Host.Log.Count(l => l.StartsWith("enemy type"));
    static bool Has(string start) => Host.Log.Any(l => l.StartsWith(start));

    static ABTest_HordeModeManager Begin()
    {
        Play.Scene("Horde");
        Host.Step();
        return UnityEngine.Object.FindObjectOfType<ABTest_HordeModeManager>();
    }

    /// <summary>
    /// Damage is dealt inside the RunUntil check, so enemies spawned later are also killed on later
    /// checks, until done() holds or the seconds run out.
    /// </summary>
    static bool Kill(Func<bool> done, float seconds) => Host.RunUntil(() =>
    {
        foreach (Stats enemy in GameObject.Find("EnemyManager").GetComponentsInChildren<Stats>())
            enemy.Damage(1000f, Vector3.zero, Vector3.zero);
        return done();
    }, seconds);

    [Fact]
    public void TenWavesRunToTheResultScreen()
    {
        Begin();
        Host.Run(8f);
        // After 8 s the first two enemies are up. The counter shows 2, the off-screen indicator
        // tracks the same transforms in the same order, and each enemy stands on a spawn point.
        Enemy[] enemies = UnityEngine.Object.FindObjectOfType<EnemyManager>().Enemies;
        Assert.Equal(2, enemies.Length);
        Assert.Equal("2", Text("enemy_counter_text"));
        Assert.Equal(enemies.Select(e => e.transform), UnityEngine.Object.FindObjectOfType<OffScreenIndicator>().targets);
        Transform[] spawns = GameObject.Find("SpawnPoints").GetComponentsInChildren<Transform>();
        Assert.All(enemies, e => Assert.Contains(spawns, s => s.position == e.transform.position));

        LevelAnalytics level = UnityEngine.Object.FindObjectOfType<LevelAnalytics>();
        // Spawns per wave. Take(wave).Sum() gives the running total, for example 2+2+2+3 = 9 after
        // wave 4.
        int[] totals = { 2, 2, 2, 3, 3, 3, 3, 4, 4, 5 };
        for (int wave = 1; wave <= 10; wave++)
        {
            Assert.True(Kill(() => Text("end_wave_text") == "End of wave " + wave, 60f));
            Assert.Equal(totals.Take(wave).Sum(), Spawns);
            Assert.True(Play.Logged("Analytics event HordeModeEnterWave {Wave: " + wave + "}"));
            // After the tenth wave no next wave number is expected.
            if (wave < 10)
            {
                Assert.True(Host.RunUntil(() => Text("wave_number_text") == (wave + 1).ToString(), 10f));
                Assert.Equal(wave + 1, level.waves);
            }
        }

        Transform[] points = GameObject.Find("ObjectSpawnPoints").GetComponentsInChildren<Transform>();
        Vector3[] pickups = Resources.FindObjectsOfTypeAll<Transform>().Where(t => t.name == "HealthPack(Clone)" || t.name == "WeaponPickup(Clone)").Select(t => t.position).ToArray();
        Assert.NotEmpty(pickups);
        // Each pickup shares y and z with some object spawn point, with x from that point's x up
        // to 5.5 beyond it.
        Assert.All(pickups, p => Assert.Contains(points, s => s.position.y == p.y && s.position.z == p.z && p.x >= s.position.x && p.x <= s.position.x + 5.5f));

        // The completion event is matched up to TimeToFinishLevel so any time value passes.
        Assert.True(Host.RunUntil(() => Has("Analytics event Level3Completed {NumberOfDeaths: 0, NumberOfDeathWatches: 0, NumberOfAmmoWatches: 0, TimeToFinishLevel: "), 10f));
        Assert.True(Has("GoogleAnalytics hit: DeathVideos, Deaths, Level3Completed, 0"));
        Assert.True(Has("GoogleAnalytics hit: LevelTime, LevelTime, Level3Completed, "));
        Assert.True(Play.Logged("Analytics event HordeModeFinished {}"));
        Assert.True(Play.Logged("Analytics event HordeCompleted {}"));
        Assert.Contains(Host.Log, l => l.StartsWith("Analytics event Horde_Played") && l.EndsWith("isLevelFinished: True, numberOfWavesPlayed: 10}"));
        // The result panel must not open within 2.9 s of the last check but must be open by 3.1 s.
        Host.Run(2.9f);
        Assert.False(Play.Logged("Result screen opened"));
        Host.Run(0.2f);
        Assert.True(GameObject.Find("ResultPanel"));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
        // Destroying the manager after a finished run must not send the not-completed event.
        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<ABTest_HordeModeManager>().gameObject);
        Host.Step();
        Assert.False(Has("Analytics event Level3Not Completed"));
    }

    [Fact]
    public void DisablingRestoresControlsAndDestroyingReportsNotCompleted()
    {
        ABTest_HordeModeManager horde = Begin();
        UIGamePlay ui = UnityEngine.Object.FindObjectOfType<UIGamePlay>();
        // These controls start hidden while zoomButton2 shows. Disabling the manager must show the
        // controls and hide zoomButton2 and the wave panel, which GameObject.Find cannot find
        // while inactive, while the radar panel stays findable.
        GameObject[] hidden = { ui.runButton, ui.staminaButton, ui.jumputton, ui.weaponswap1, ui.weaponswap2, ui.zoomButton1 };
        Assert.All(hidden, b => Assert.False(b.activeSelf));
        Assert.True(ui.zoomButton2.activeSelf);

        horde.enabled = false;
        Assert.All(hidden, b => Assert.True(b.activeSelf));
        Assert.False(ui.zoomButton2.activeSelf || GameObject.Find("horde_wave_panel"));
        Assert.True(GameObject.Find("radar_panel"));

        // Destroying the manager mid-run reports Level3Not Completed with TimeOnLevel in place of
        // TimeToFinishLevel.
        UnityEngine.Object.Destroy(horde.gameObject);
        Host.Step();
        Assert.True(Has("Analytics event Level3Not Completed {NumberOfDeaths: 0, NumberOfDeathWatches: 0, NumberOfAmmoWatches: 0, TimeOnLevel: "));
        Assert.True(Play.Logged("GoogleAnalytics hit: DeathVideos, Deaths, Level3Not Completed, 0"));
    }

    [Fact]
    public void WaveEndsOnlyWhenAllSpawnsAreMadeAndGone()
    {
        // Wave 1 is set to 8 enemies and every later wave to 1.
        Host.Set(Begin(), "wavesNumberOfTotalEnemies", new[] { 8, 1, 1, 1, 1, 1, 1, 1, 1, 1 });
        Assert.True(Kill(() => Text("end_wave_text") == "End of wave 1", 30f));
        Assert.Equal(8, Spawns);

        // 20 s later wave 2's single enemy has spawned, taking Spawns to 9. Wave 2 must not end
        // while that enemy lives, so the text still says wave 1 until the next Kill.
        Host.Run(20f);
        Assert.Equal(9, Spawns);
        Assert.Equal("End of wave 1", Text("end_wave_text"));
        Assert.True(Kill(() => Text("end_wave_text") == "End of wave 2", 10f));
    }

    [Fact]
    public void HelicoptersHoldTheirWaveUntilDestroyed()
    {
        ABTest_HordeModeManager horde = Begin();
        // Builds an inactive helicopter prefab with empty waypoints, a Search child, health 1 and
        // empty renderer lists. It then becomes the only wave 1 enemy type.
        GameObject heli = Host.Prefab("NPC-Helicopter");
        heli.SetActive(false);
        Host.Set(heli.AddComponent<FlyingMovementController>(), "waypoints", new Transform[0], "searchingWaypoints", Scenes.Make("Search", heli.transform).transform);
        heli.AddComponent<FlyingObjectAttack>();
        Host.Set(heli.AddComponent<FlyingObjectDamaged>(), "health", 1, "damageValue", 1, "vehicleRenderers", new List<MeshRenderer>(), "vehicleSkinRenderers", new List<SkinnedMeshRenderer>());
        heli.AddComponent<FlyingObjectStatesController>();
        Host.Set(horde, "wave1Enemies", new[] { heli });

        Host.Run(20f);
        // A counter of 2 matches wave 1's two spawns. The wave must stay open until 1 damage each
        // brings the counter to 0.
        Assert.Equal(2, horde.otherEnemyCounter);
        Assert.Equal("", Text("end_wave_text"));
        foreach (FlyingObjectDamaged copter in Resources.FindObjectsOfTypeAll<FlyingObjectDamaged>())
            copter.ApplyDamage(1);
        Assert.Equal(0, horde.otherEnemyCounter);
        Assert.True(Host.RunUntil(() => Text("end_wave_text") == "End of wave 1", 10f));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
    }
}

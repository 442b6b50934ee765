/*
 * Builds the "Horde" wave-mode scene: analytics, logging and point-system managers, a canvas
 * holding the HUD, the wave panel and the save-life and result panels, a first-person player, an
 * enemy prefab with health stats, and a wave manager that receives spawn points, per-wave counts
 * and prefabs. Panels meant to appear later are built under the canvas and then deactivated.
 * Because GameObject.Find skips inactive objects, the command loop cannot reach these panels, and
 * their texts are not reported until something activates them. Buttons are connected to their
 * handlers with Host.Listen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using OffScreenStuff;

public static partial class Scenes
{
    static void Horde()
    {
        GameObject analytics = Make("AnalyticsManager");
        // The analytics component is added to the same object as the manager and handed to it
        // directly.
        analytics.AddComponent<AnalyticsManager>().googleAnalytics = analytics.AddComponent<GoogleAnalyticsV4>();
        Add<LaunchController>("LaunchController");
        Host.Set(Add<BalanceCentral>("BalanceCentral"), "invulnerabilityDuration", 2);
        Host.Set(Add<LevelAnalytics>("LevelAnalytics"), "levelName", "Horde");
        Add<ABTest_HordeModeEventRecorder>("HordeModeEventRecorder");
        Add<PointSystemManager>("PointSystemManager");
        // The log target is a local address, and "Horde started" is the message passed to it.
        Host.Set(Add<SendLog>("SendLog"), "postDataURL", "http://127.0.0.1:8080/log", "log", "Horde started");
        Host.Set(Add<SendToGoogle>("SendToGoogle"), "BASE_URL", "http://127.0.0.1:8080/form");
        Add<OffScreenIndicator>("OffScreenIndicator");

        Transform canvas = Make("Canvas").transform;
        UIInformationManager info = Add<UIInformationManager>("UIInformationManager", canvas);
        // The level label starts as "3" and the enemy label as empty. The command loop never
        // reports an empty text.
        info.m_LevelText = Label("level_text", "3", info.transform);
        info.m_EnemyText = Label("enemy_text", "", info.transform);

        UIGamePlay gamePlay = Add<UIGamePlay>("UIGamePlay", canvas);
        Transform controls = gamePlay.transform;
        gamePlay.runButton = Make("RunButton", controls);
        gamePlay.staminaButton = Make("StaminaButton", controls);
        gamePlay.jumputton = Make("JumpButton", controls);
        gamePlay.weaponswap1 = Make("WeaponSwap1", controls);
        gamePlay.weaponswap2 = Make("WeaponSwap2", controls);
        gamePlay.zoomButton1 = Make("ZoomButton1", controls);
        gamePlay.zoomButton2 = Make("ZoomButton2", controls);
        // The second zoom button and the strafe arrows start hidden, while the other controls stay
        // active.
        gamePlay.zoomButton2.SetActive(false);
        gamePlay.strafearrows = Make("StrafeArrows", controls);
        gamePlay.strafearrows.SetActive(false);
        gamePlay.crosshairsAim = Make("CrosshairsAim", controls);
        gamePlay.fireButtonImage = Add<Image>("FireButton", controls);

        GameObject hordePanel = Make("horde_wave_panel", canvas);
        // The Animator is added without a controller being assigned here.
        hordePanel.AddComponent<Animator>();
        Label("wave_number_text", "", hordePanel.transform);
        Label("wave_timer_text", "", hordePanel.transform);
        Label("end_wave_text", "", hordePanel.transform);
        hordePanel.SetActive(false);
        Make("radar_panel", canvas);
        Label("enemy_counter_text", "", canvas);

        UIManager ui = Add<UIManager>("UIManager", canvas);
        ui.invulnerabilityPanel = Make("InvulnerabilityPanel", ui.transform);
        ui.invulnerabilityPanel.SetActive(false);
        ui.saveLifePanel = Make("SaveLifePanel", ui.transform);
        // The save-life script lives on the panel itself, and both panel buttons call into that
        // same script instance.
        SaveLifeScript saveLife = ui.saveLifePanel.AddComponent<SaveLifeScript>();
        Host.Set(saveLife, "saveText", Label("SaveText", "Watch a video to continue", ui.saveLifePanel.transform));
        Host.Listen(Add<Button>("SaveLifeButton", ui.saveLifePanel.transform).onClick, saveLife, s => s.SaveLife());
        Host.Listen(Add<Button>("DontSaveButton", ui.saveLifePanel.transform).onClick, saveLife, s => s.DontSave());
        ui.saveLifePanel.SetActive(false);

        GameObject resultPanel = Make("ResultPanel", canvas);
        resultPanel.SetActive(false);
        Host.Set(Add<ResultScreenController>("ResultScreenController", canvas), "resultPanel", resultPanel);

        // The camera is added to the player object itself, so the view sits at the player's
        // position (0, 1, 0).
        FPSPlayer player = Add<FPSPlayer>("FPS Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0f, 1f, 0f);
        player.playerCamera = player.gameObject.AddComponent<Camera>();

        GameObject enemyManager = Make("EnemyManager");
        enemyManager.AddComponent<EnemyManager>();

        // The damage-text prefab holds a Text and is offset 2 units up in local space.
        GameObject damageText = Host.Prefab("CBT");
        damageText.AddComponent<Text>();
        damageText.transform.localPosition = new Vector3(0f, 2f, 0f);

        GameObject enemy = Host.Prefab("Enemy");
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<NavMeshAgent>();
        Stats stats = enemy.AddComponent<Stats>();
        stats.maxHealth = 100f;
        stats.CBTprefab = damageText;
        stats.hShot = Add<HeadShot>("Head", enemy.transform);
        Make("DamageCanvas", enemy.transform);
        // Stats receives a fresh pair of UnityEvents before the next line reads onNoMoreHealth.
        // The listener added there destroys the enemy's whole object when the event fires.
        Host.Set(stats, "events", new Stats.Events { onDamageTaken = new UnityEvent(), onNoMoreHealth = new UnityEvent() });
        Host.Listen(stats.onNoMoreHealth, stats, s => Object.Destroy(s.gameObject));

        // All ten wave lists below share this one array. Every wave therefore uses the same single
        // enemy prefab, and changing one list changes them all.
        GameObject[] enemies = { enemy };
        Transform spawns = Make("SpawnPoints").transform;
        Transform objectSpawns = Make("ObjectSpawnPoints").transform;
        // Ten waves are configured: each has a spawn rate of 1, and the enemy totals add up to 31
        // (2+2+2+3+3+3+3+4+4+5). There are three spawn points at (20, 0, 20), (-20, 0, 20) and (0,
        // 0, -25), and two object spawn points at (5, 0, 5) and (-5, 0, -5).
        Host.Set(Add<ABTest_HordeModeManager>("HordeModeManager"),
            "enemyManagerObject", enemyManager,
            "uiResultScreen", resultPanel,
            "spawnPoints", new[] { Make("Spawn1", spawns, new Vector3(20f, 0f, 20f)).transform, Make("Spawn2", spawns, new Vector3(-20f, 0f, 20f)).transform, Make("Spawn3", spawns, new Vector3(0f, 0f, -25f)).transform },
            "wavesSpawnRate", Enumerable.Repeat(1f, 10).ToArray(),
            "wavesNumberOfTotalEnemies", new[] { 2, 2, 2, 3, 3, 3, 3, 4, 4, 5 },
            "timeToWaitBetweenWaves", 3f,
            "objectsSpawnPoints", new[] { Make("ObjectSpawn1", objectSpawns, new Vector3(5f, 0f, 5f)).transform, Make("ObjectSpawn2", objectSpawns, new Vector3(-5f, 0f, -5f)).transform },
            "objectSpawnRate", 2f,
            "healthPack", Host.Prefab("HealthPack"),
            "weaponsList", new[] { Host.Prefab("WeaponPickup") },
            "wave1Enemies", enemies, "wave2Enemies", enemies, "wave3Enemies", enemies, "wave4Enemies", enemies, "wave5Enemies", enemies,
            "wave6Enemies", enemies, "wave7Enemies", enemies, "wave8Enemies", enemies, "wave9Enemies", enemies, "wave10Enemies", enemies);
    }
}

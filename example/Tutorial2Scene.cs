/*
 * Builds the second tutorial level for LinearLevelManagerLvl2: a kinematic player, one HUD object
 * carrying the gameplay, information and UI managers, sixteen hidden stage prompts, and a level
 * laid out along z by local helpers. Objs, Foes and Trigger share the counter z, so each object
 * they make lands 5 units beyond the previous one, and the layout follows the order of the
 * assignments below. Level pieces go under "Level" and enemies under "Enemies". Both roots are
 * listed in OriginalDeactivate and are deactivated last, so the whole layout starts hidden.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Tutorial2()
    {
        GameObject player = Make("Player", null, new Vector3(0f, 1f, 0f));
        player.tag = "Player";
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
        player.AddComponent<FPSPlayer>();
        player.AddComponent<FPSRigidBodyWalker>();

        Transform hud = Make("GameplayCanvas").transform;
        // The three HUD managers share the canvas object instead of each getting a child of its
        // own.
        UIGamePlay gameplay = hud.gameObject.AddComponent<UIGamePlay>();
        gameplay.fireButtonImage = Add<Image>("FireButton", hud);
        gameplay.fireButtonImage.color = Color.yellow;
        UIInformationManager info = hud.gameObject.AddComponent<UIInformationManager>();
        info.m_LevelText = Label("LevelText", "Tutorial 2", hud);
        info.m_EnemyText = Label("EnemyText", "Enemies: 0", Make("EnemyPanel", hud).transform);
        UIManager ui = hud.gameObject.AddComponent<UIManager>();
        ui.Loader = Make("Loader", hud);
        ui.crouchButton = Add<Button>("CrouchButton", hud).gameObject;
        ui.nightVisionGoggles = Add<enableNightVision>("NightVisionCanvas", hud).gameObject;
        // The loader, the crouch button and the night-vision canvas all start inactive.
        ui.Loader.SetActive(false);
        ui.crouchButton.SetActive(false);
        ui.nightVisionGoggles.SetActive(false);

        LinearLevelManagerLvl2 m = Add<LinearLevelManagerLvl2>("TutorialManager");
        m.player = player.GetComponent<FPSPlayer>();
        m.TutorialCanvas = Make("TutorialCanvas");
        Transform canvas = m.TutorialCanvas.transform;
        // Order matters here: text i goes to stage i of TutorialStage and to prompts[i] below.
        string[] texts =
        {
            "Shoot the two turrets", "Walk to the marker", "Shoot the turret", "Walk to the next marker",
            "Shoot the turrets", "Shoot the locks", "Walk through the gate", "Break the crates",
            "Press the crouch button", "Crawl to the marker", "Shoot the core turret", "Shoot the core lock",
            "Switch on night vision", "Walk to the last marker", "Shoot the turrets", "Shoot the boss"
        };
        var prompts = new GameObject[texts.Length][];
        for (int i = 0; i < texts.Length; i++)
        {
            // The stage name comes from the enum value at index i. If the enum defined fewer than
            // sixteen values, the extra indexes would name objects with plain digits.
            string stage = ((LinearLevelManagerLvl2.TutorialStage)i).ToString();
            // Each prompt is a label plus an arrow object, and both are made inactive.
            prompts[i] = new[] { Label(stage, texts[i], canvas).gameObject, Make(stage + "Arrow", canvas) };
            foreach (GameObject prompt in prompts[i])
                prompt.SetActive(false);
        }
        m.EndTutorialObj = Add<Image>("EndTutorial", canvas);
        m.EndTutorialObj.gameObject.SetActive(false);

        GameObject level = Make("Level"), foes = Make("Enemies");
        float z = 0f;
        GameObject[] Objs(string name, int count)
        {
            var objs = new GameObject[count];
            for (int i = 0; i < count; i++)
                objs[i] = Make(name + i, level.transform, new Vector3(i * 2f, 1f, z += 5f));
            return objs;
        }
        Stats[] Foes(string name, int count)
        {
            var stats = new Stats[count];
            for (int i = 0; i < count; i++)
            {
                // Enemies use the same z counter. For example, Foes("Turret", 2) makes Turret0 at
                // (0, 1, 5) and Turret1 at (2, 1, 10).
                stats[i] = Make(name + i, foes.transform, new Vector3(i * 2f, 1f, z += 5f)).AddComponent<Stats>();
                stats[i].maxHealth = 100f;
                // Each enemy gets fresh events, and its object is destroyed once onNoMoreHealth
                // fires.
                Host.Set(stats[i], "events", new Stats.Events { onDamageTaken = new UnityEvent(), onNoMoreHealth = new UnityEvent() });
                Host.Listen(stats[i].onNoMoreHealth, stats[i], s => Object.Destroy(s.gameObject));
            }
            return stats;
        }
        PlayerTrigger Trigger(string name)
        {
            // A trigger is a single Objs object whose name ends in 0, such as "Point0", with a
            // 4-unit trigger box, so it also takes the next z slot.
            GameObject area = Objs(name, 1)[0];
            BoxCollider box = area.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4f, 4f, 4f);
            return area.AddComponent<PlayerTrigger>();
        }

        m.OriginalDeactivate = new[] { level, foes };
        // From here on, each call advances z. After the two turrets, ShootHint0 sits at z 15 and
        // Point0 at z 20.
        m.enemies = Foes("Turret", 2);
        m.ShootTutorial = prompts[0];
        m.ShootTutorialObjs = Objs("ShootHint", 1);
        m.MoveToTutorialTrigger = Trigger("Point");
        m.MoveToTutorial = prompts[1];
        m.MoveToTutorialObjs = Objs("PointBeam", 1);
        m.enemies2 = Foes("ManualTurret", 1);
        m.ShootTutorial2 = prompts[2];
        m.ShootTutorialObjs2 = Objs("ShootHint2", 1);
        m.MoveToTutorialTrigger2 = Trigger("Point2");
        m.MoveToTutorial2 = prompts[3];
        m.MoveToTutorialObjs2 = Objs("PointBeam2", 1);
        m.enemies3 = Foes("GateTurret", 2);
        m.ShootTutorial3 = prompts[4];
        m.ShootTutorialObjs3 = Objs("ShootHint3", 1);
        m.UnlockTutorial = prompts[5];
        m.UnlockTutorialObjs = Objs("Lock", 2);
        // The gate animations are children of Level but do not use the z counter, so they stay at
        // the origin.
        m.Unlockanim = Add<Animation>("Gate", level.transform);
        m.MoveToTutorialTrigger3 = Trigger("Point3");
        m.MoveToTutorial3 = prompts[6];
        m.MoveToTutorialObjs3 = Objs("PointBeam3", 1);
        m.BreakTutorial = prompts[7];
        m.BreakTutorialObjs = Objs("Crate", 2);
        m.CrouchTutorial = prompts[8];
        // The crouch stage uses the HUD's crouch button object rather than an object made for a
        // prompt.
        m.CrouchTutorialObj = ui.crouchButton;
        m.MoveToTutorialTriggerCrawl = Trigger("CrawlPoint");
        m.MoveToTutorialCrawl = prompts[9];
        m.MoveToTutorialObjsCrawl = Objs("CrawlBeam", 1);
        m.enemiesCore = Foes("CoreTurret", 1);
        m.ShootTutorialCore = prompts[10];
        m.ShootTutorialObjsCore = Objs("ShootHintCore", 1);
        m.UnlockTutorial2 = prompts[11];
        m.UnlockTutorialObjs2 = Objs("CoreLock", 1);
        m.Unlockanim2 = Add<Animation>("CoreGate", level.transform);
        m.VisionTutorial = prompts[12];
        m.directionalLight = Add<Light>("Directional Light").gameObject;
        // Uses the component on the night-vision canvas that was made for the UI manager above.
        m.nightVision = ui.nightVisionGoggles.GetComponent<enableNightVision>();
        m.MoveToTutorialTrigger4 = Trigger("Point4");
        m.MoveToTutorial4 = prompts[13];
        m.MoveToTutorialObjs4 = Objs("PointBeam4", 1);
        m.enemies4 = Foes("DarkTurret", 2);
        m.ShootTutorial4 = prompts[14];
        m.ShootTutorialObjs4 = Objs("ShootHint4", 1);
        m.enemiesBoss = Foes("Boss", 1);
        m.ShootTutorialBoss = prompts[15];
        m.ShootTutorialObjsBoss = Objs("ShootHintBoss", 1);
        m.Unlockanim3 = Add<Animation>("BossGate", level.transform);
        m.LevelAmbience = new[] { Add<AudioSource>("Wind"), Add<AudioSource>("Hum") };
        // Deactivating the two roots last hides everything built under them, and GameObject.Find
        // cannot reach those objects until they are activated.
        level.SetActive(false);
        foes.SetActive(false);
    }
}

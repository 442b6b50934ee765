/*
 * Builds the first tutorial for LinearLevelManager: a UI manager with a loader, a HUD with a fire
 * button and level and enemy labels, a kinematic player with weapons and fists, and each stage's
 * prompts, markers, enemies and trigger areas. Local helpers make the pieces: Prompts adds a label
 * and an arrow to the HUD, Objs makes a marker and a barrier, Enemies places Stats objects along z
 * using a shared counter, and Trigger makes a box trigger 10 units further per step. The
 * assignments run in stage order, and that order decides where each enemy stands.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Tutorial()
    {
        UIManager ui = Add<UIManager>("UIManager");
        ui.Loader = Make("Loader", ui.transform);
        Host.Set(ui.Loader.AddComponent<ExplosionDestroy>(), "secondsToDestroy", 2f);
        Label("LoadingText", "Loading...", ui.Loader.transform);

        Transform hud = Make("Canvas").transform;
        UIGamePlay gameplay = Add<UIGamePlay>("UIGamePlay", hud);
        gameplay.fireButtonImage = Add<Image>("FireButton", gameplay.transform);
        // The fire button is white at 40% opacity.
        gameplay.fireButtonImage.color = new Color(1f, 1f, 1f, 0.4f);
        UIInformationManager info = Add<UIInformationManager>("UIInformationManager", hud);
        info.m_LevelText = Label("LevelText", "Tutorial 1", info.transform);
        // Nine matches the Stats objects made below: Enemy1 to Enemy8 plus the boss.
        info.m_EnemyText = Label("EnemyText", "Enemies: 9", Make("EnemyCounterPanel", info.transform).transform);

        GameObject body = Make("Player");
        body.tag = "Player";
        body.AddComponent<BoxCollider>();
        body.AddComponent<Rigidbody>().isKinematic = true;
        FPSPlayer player = body.AddComponent<FPSPlayer>();
        Add<PlayerWeapons>("Weapons", body.transform);
        // The weapons and the fists are both children of the player, but only the fists'
        // WeaponBehavior is assigned to the player.
        player.WeaponBehaviorComponent = Add<WeaponBehavior>("Fists", body.transform);

        GameObject[] Prompts(string name, string text, bool shown = false)
        {
            // Only the grab-weapon prompt is created active, and every other prompt starts hidden.
            GameObject[] prompt = { Label(name + "Text", text, hud).gameObject, Add<Image>(name + "Arrow", hud).gameObject };
            foreach (GameObject go in prompt)
                go.SetActive(shown);
            return prompt;
        }
        // The marker and the barrier are root objects at the origin.
        GameObject[] Objs(string name) => new[] { Make(name + "Marker"), Make(name + "Barrier") };
        int placed = 0;
        Stats[] Enemies(float health, params string[] names)
        {
            var enemies = new Stats[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // ++placed increments before it is used, so Enemy1 sits at (10, 0, 5) and each
                // later enemy 5 further along. The boss, made ninth, ends up at z 45.
                enemies[i] = Make(names[i], null, new Vector3(10f, 0f, 5f * ++placed)).AddComponent<Stats>();
                enemies[i].maxHealth = health;
            }
            return enemies;
        }
        PlayerTrigger Trigger(int n)
        {
            // Trigger n sits at z 10n, so MoveToTrigger3 is at z 30, and each has a 4 by 4 by 2
            // trigger box.
            PlayerTrigger trigger = Make("MoveToTrigger" + n, null, new Vector3(0f, 0f, 10f * n)).AddComponent<PlayerTrigger>();
            BoxCollider area = trigger.gameObject.AddComponent<BoxCollider>();
            area.size = new Vector3(4f, 4f, 2f);
            area.isTrigger = true;
            return trigger;
        }

        LinearLevelManager m = Add<LinearLevelManager>("LinearLevelManager");
        // Empty arrays rather than null are given where a stage needs nothing, as with pickupSuit
        // and pickupHealth below.
        m.OriginalDeactivate = new GameObject[0];
        m.LevelAmbience = new[] { Add<AudioSource>("AmbienceWind"), Add<AudioSource>("AmbienceBirds") };
        m.player = player;
        m.TutorialCanvas = Make("TutorialCanvas");
        m.PickupTutorial = Label("PickupTutorial", "Pick up the gun", m.TutorialCanvas.transform).gameObject;
        m.MovementTutorial = Add<TextOrImageFader>("MovementTutorial", m.TutorialCanvas.transform);
        // The canvas is hidden after its children are made, so the children stay hidden along with
        // it.
        m.TutorialCanvas.SetActive(false);
        m.TutorialGun = Make("TutorialGun", null, new Vector3(0f, 0f, 2f));
        m.GrabWeaponTutorial = Prompts("GrabWeapon", "Walk over the gun to grab it", true);
        m.SwitchWeaponTutorial = Prompts("SwitchWeapon", "Tap to switch weapons");
        m.PickUpAmmoTutorial = Prompts("PickUpAmmo", "Pick up the ammo");
        m.ammoPickup = Make("AmmoPickup", null, new Vector3(0f, 0f, 4f));
        // The ammo pickup starts hidden at z 4.
        m.ammoPickup.SetActive(false);

        m.ShootTutorial = Prompts("Shoot", "Shoot the enemy");
        m.ShootTutorialObjs = Objs("Shoot");
        m.enemies = Enemies(100f, "Enemy1");
        m.MoveToTutorial = Prompts("MoveTo", "Walk to the marker");
        m.MoveToTutorialObjs = Objs("MoveTo");
        m.MoveToTutorialTrigger = Trigger(1);
        m.ShootTutorial2 = Prompts("Shoot2", "Shoot both enemies");
        m.ShootTutorialObjs2 = Objs("Shoot2");
        m.enemies2 = Enemies(100f, "Enemy2", "Enemy3");
        m.UnlockTutorial = Prompts("Unlock", "Shoot the locks");
        m.Unlockanim = Add<Animation>("Gate");
        m.Unlockanim.clip = "Unlock";
        m.UnlockTutorialObjs = new[] { Make("Lock1"), Make("Lock2") };
        m.MoveToTutorial2 = Prompts("MoveTo2", "Go through the gate");
        m.MoveToTutorialObjs2 = Objs("MoveTo2");
        m.MoveToTutorialTrigger2 = Trigger(2);
        m.ShootTutorialHealth = Prompts("ShootHealth", "Shoot the enemies");
        m.ShootTutorialObjsHealth = Objs("ShootHealth");
        m.enemiesHealth = Enemies(100f, "Enemy4", "Enemy5");
        m.pickupSuit = new Stats[0];
        m.PickupSuitTutorial = Prompts("PickupSuit", "Pick up the suit");
        m.PickupSuitObjs = Objs("PickupSuit");
        m.suitPickup = Make("SuitPickup");
        m.pickupHealth = new Stats[0];
        m.PickupHealthTutorial = Prompts("PickupHealth", "Pick up the health pack");
        m.PickupHealthObjs = Objs("PickupHealth");
        m.healthPickup = Make("HealthPickup", null, new Vector3(0f, 0f, 25f));
        m.MoveToTutorial3 = Prompts("MoveTo3", "Walk to the marker");
        m.MoveToTutorialObjs3 = Objs("MoveTo3");
        m.MoveToTutorialTrigger3 = Trigger(3);
        m.ShootTutorial3 = Prompts("Shoot3", "Shoot all the enemies");
        m.ShootTutorialObjs3 = Objs("Shoot3");
        m.enemies3 = Enemies(100f, "Enemy6", "Enemy7", "Enemy8");
        m.MoveToTutorial4 = Prompts("MoveTo4", "Find the boss");
        m.MoveToTutorialObjs4 = Objs("MoveTo4");
        m.MoveToTutorialTrigger4 = Trigger(4);
        m.ShootTutorialBoss = Prompts("ShootBoss", "Kill the boss");
        m.ShootTutorialObjsBoss = Objs("ShootBoss");
        // The boss gets 500 health, against 100 for every other enemy.
        m.enemiesBoss = Enemies(500f, "Boss");
        m.EndTutorialObj = Add<Image>("EndTutorial", hud);
    }
}

/*
 * Builds the "Effects" scene from independent pieces: a spawner with spawn points, a platform
 * manager with pivots and modules, two rotating props, several particle-effect objects, a
 * flickering lamp and a typewriter label on a canvas. Each piece is made with the shared Make, Add
 * and Label helpers and then set up by writing its fields directly.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Effects()
    {
        AgentSpawner spawner = Make("Spawner", null, new Vector3(10f, 0f, 0f)).AddComponent<AgentSpawner>();
        spawner.agentPrefab = Host.Prefab("Agent");
        spawner.spawnInterval = 1.2f;
        // The spawn points are children of the spawner, so their one-unit local offsets sit around
        // the spawner's position at (10, 0, 0).
        Make("SpawnPointA", spawner.transform, Vector3.right);
        Make("SpawnPointB", spawner.transform, Vector3.forward);

        PlatformGeneratorManager platforms = Add<PlatformGeneratorManager>("Platforms");
        platforms.velocity = 0.5f;
        // The two pivots sit at local x +10 and -10 under Platforms, on either side of the modules
        // at x 0 and -5.
        platforms.actionPivot = Make("ActionPivot", platforms.transform, new Vector3(10f, 0f, 0f)).transform;
        platforms.originPivot = Make("OriginPivot", platforms.transform, new Vector3(-10f, 0f, 0f)).transform;
        Make("Module1", platforms.transform, new Vector3(0f, 1f, 2f)).AddComponent<PlatformModuleController>();
        Make("Module2", platforms.transform, new Vector3(-5f, 1f, 2f)).AddComponent<PlatformModuleController>();

        Add<CFX_AutoRotate>("Pickup").rotation = new Vector3(0f, 90f, 0f);
        Add<KunaiRotation>("Kunai").zSpeed = 45f;

        CFX_AutoDestructShuriken blast = Add<CFX_AutoDestructShuriken>("Blast");
        blast.GetComponent<ParticleSystem>().duration = 0.3f;
        // Sparks is a child of Blast and runs 1.8 seconds, while Blast's own system runs 0.3
        // seconds.
        Add<ParticleSystem>("Sparks", blast.transform).duration = 1.8f;
        CFX_AutoDestructShuriken pooled = Add<CFX_AutoDestructShuriken>("PooledHit");
        // Set up like Blast, except that OnlyDeactivate is turned on.
        pooled.OnlyDeactivate = true;
        pooled.GetComponent<ParticleSystem>().duration = 0.3f;
        Transform smoke = Add<CFX_AutodestructWhenNoChildren>("Smoke").transform;
        // Puff is the only child of Smoke and runs 2.8 seconds.
        Add<CFX_AutoDestructShuriken>("Puff", smoke).GetComponent<ParticleSystem>().duration = 2.8f;

        Transform muzzleFlash = Add<CFX_ShurikenThreadFix>("MuzzleFlash").transform;
        // Both child systems under MuzzleFlash have playOnAwake turned off.
        Add<ParticleSystem>("Flash", muzzleFlash).playOnAwake = false;
        Add<ParticleSystem>("Glow", muzzleFlash).playOnAwake = false;

        Add<Light>("Lamp").gameObject.AddComponent<LightFlicker>().interval = 0.5f;

        Text story = Label("Story", "Get ready!", Make("Canvas").transform);
        UITextTypeWriter writer = story.gameObject.AddComponent<UITextTypeWriter>();
        writer.audio = story.gameObject.AddComponent<AudioSource>();
        // The clip is a new empty clip named "Key".
        writer.audio.clip = new AudioClip { name = "Key" };
        writer.timeToType = 0.1f;
    }
}

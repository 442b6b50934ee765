using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class SceneMotionTests
{
    static void Load(System.Action build) { Host.Reset(); Host.Scene("T", build); Host.Load("T"); }

    [Fact]
    public void AgentSpawnerSpawnsUnderItAtRandomPointsTurnedAboutYPollingEachSecond()
    {
        Transform spawner = null, empty = null;
        Load(() =>
        {
            GameObject agent = Host.Prefab("Agent");
            spawner = Make("Spawner", null, new Vector3(10, 0, 0)).transform;
            spawner.gameObject.AddComponent<AgentSpawner>().agentPrefab = agent;
            spawner.GetComponent<AgentSpawner>().spawnInterval = 1.2f;
            Make("A", spawner, Vector3.right);
            Make("B", spawner, Vector3.forward);
            empty = Add<AgentSpawner>("Empty").transform;
            empty.GetComponent<AgentSpawner>().agentPrefab = agent;
        });
        Host.Run(1.9f);
        Assert.Equal(2, spawner.childCount);
        Host.Run(0.2f);
        Assert.Equal(3, spawner.childCount);
        Host.Run(1.8f);
        Assert.Equal(3, spawner.childCount);
        Host.Run(0.2f);
        Assert.Equal(4, spawner.childCount);
        Host.Run(30f);
        Transform[] agents = spawner.Cast<Transform>().Skip(2).ToArray();
        Assert.True(agents.Length > 15);
        Assert.All(agents, a => Assert.True(a.rotation == Quaternion.Euler(0, a.eulerAngles.y, 0)));
        Assert.True(agents.Select(a => a.eulerAngles.y).Distinct().Count() > 1);
        Assert.Equal(2, agents.Select(a => a.position).Distinct().Count());
        Assert.All(agents, a => Assert.True(a.position == new Vector3(11, 0, 0) || a.position == new Vector3(10, 0, 1)));
        Assert.Equal(0, empty.childCount);
    }

    [Fact]
    public void PlatformModuleMovesByManagerVelocityUntilPastActionPivotThenSnapsToOriginX()
    {
        Transform module = null;
        Load(() =>
        {
            PlatformGeneratorManager manager = Add<PlatformGeneratorManager>("Platforms");
            manager.velocity = 2f;
            manager.actionPivot = Make("ActionPivot", manager.transform, new Vector3(5, 0, 0)).transform;
            manager.originPivot = Make("OriginPivot", manager.transform, new Vector3(-3, 9, 9)).transform;
            module = Make("Module", manager.transform, new Vector3(0, 1, 2)).transform;
            module.gameObject.AddComponent<PlatformModuleController>();
        });
        Host.Step(3);
        Assert.True(module.position == new Vector3(6, 1, 2));
        Host.Step(1);
        Assert.True(module.position == new Vector3(-3, 1, 2));
        Host.Step(1);
        Assert.True(module.position == new Vector3(-1, 1, 2));
    }

    [Fact]
    public void AutoRotateAndKunaiTurnAtTheirDegreesPerSecond()
    {
        Transform fx = null, kunai = null;
        Load(() =>
        {
            fx = Add<CFX_AutoRotate>("Fx").transform;
            fx.GetComponent<CFX_AutoRotate>().rotation = new Vector3(0, 90, 0);
            kunai = Add<KunaiRotation>("Kunai").transform;
            kunai.GetComponent<KunaiRotation>().zSpeed = 45;
        });
        Host.Run(1f);
        Assert.Equal(90f, fx.eulerAngles.y, 1);
        Assert.Equal(45f, kunai.eulerAngles.z, 1);
    }

    [Fact]
    public void AutoDestructShurikenWaitsForChildSystemsThenDestroysOrDeactivatesAndRestartsOnEnable()
    {
        GameObject fx = null, pooled = null;
        Load(() =>
        {
            fx = Add<CFX_AutoDestructShuriken>("Fx").gameObject;
            fx.GetComponent<ParticleSystem>().duration = 0.3f;
            Add<ParticleSystem>("Sparks", fx.transform).duration = 1.8f;
            pooled = Add<CFX_AutoDestructShuriken>("Pooled").gameObject;
            pooled.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
            pooled.GetComponent<ParticleSystem>().duration = 0.3f;
        });
        Host.Run(0.6f);
        Assert.False(pooled.activeSelf);
        pooled.SetActive(true);
        Host.Run(0.4f);
        Assert.True(pooled.activeSelf);
        Host.Run(0.2f);
        Assert.False(pooled.activeSelf);
        Host.Run(0.7f);
        Assert.True(fx);
        Host.Run(0.4f);
        Assert.False(fx);
    }

    [Fact]
    public void AutodestructWhenNoChildrenGoesOnceEmpty()
    {
        GameObject holder = null, puff = null;
        Load(() => puff = Make("Puff", (holder = Add<CFX_AutodestructWhenNoChildren>("Holder").gameObject).transform));
        Host.Step(2);
        Assert.True(holder);
        Object.Destroy(puff);
        Host.Step(2);
        Assert.False(holder);
    }

    [Fact]
    public void ShurikenThreadFixPlaysChildSystemsOneFrameAfterEnable()
    {
        ParticleSystem[] systems = null;
        Load(() =>
        {
            Transform fx = Add<CFX_ShurikenThreadFix>("Fx").transform;
            systems = new[] { Add<ParticleSystem>("A", fx), Add<ParticleSystem>("B", fx) };
            foreach (ParticleSystem s in systems)
                s.playOnAwake = false;
        });
        Assert.DoesNotContain(systems, s => s.isPlaying);
        Host.Step(1);
        Assert.All(systems, s => Assert.True(s.isPlaying));
    }

    [Fact]
    public void LightFlickerTogglesEachIntervalAndLogsWithoutLight()
    {
        Light lamp = null;
        Load(() =>
        {
            lamp = Add<Light>("Lamp");
            lamp.gameObject.AddComponent<LightFlicker>().interval = 0.5f;
            Add<LightFlicker>("NoLight");
        });
        Host.Step(1);
        Assert.False(lamp.enabled);
        Host.Run(0.25f);
        Assert.False(lamp.enabled);
        Host.Run(0.5f);
        Assert.True(lamp.enabled);
        Host.Run(0.5f);
        Assert.False(lamp.enabled);
        Assert.Contains("Error: There was no light in the gameobject", Host.Log);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void ExplosionDestroyHidesSecondsAfterEachEnable()
    {
        GameObject boom = null;
        Load(() => boom = Host.Set(Add<ExplosionDestroy>("Explosion"), "secondsToDestroy", 1f).gameObject);
        for (int i = 0; i < 2; i++)
        {
            boom.SetActive(true);
            Host.Run(0.9f);
            Assert.True(boom.activeSelf);
            Host.Run(0.2f);
            Assert.False(boom.activeSelf);
        }
    }

    [Fact]
    public void TypeWriterRetypesItsTextOneCharacterPerTimeToTypeWithSound()
    {
        Text text = null;
        Load(() =>
        {
            text = Label("Story", "Hi!");
            UITextTypeWriter writer = text.gameObject.AddComponent<UITextTypeWriter>();
            writer.audio = text.gameObject.AddComponent<AudioSource>();
            writer.audio.clip = new AudioClip { name = "Key" };
            writer.timeToType = 0.5f;
        });
        Assert.Equal("H", text.text);
        Host.Run(0.4f);
        Assert.Equal("H", text.text);
        Host.Run(0.2f);
        Assert.Equal("Hi", text.text);
        Host.Run(0.5f);
        Assert.Equal("Hi!", text.text);
        Assert.Equal(3, Host.Log.Count(l => l == "Audio Story: Key at 1"));
    }
}

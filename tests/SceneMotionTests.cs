/*
 * Loads the Effects scene and times its scene behaviours with Host.Run and Host.Step. These are an
 * agent spawner's per-second polling, a platform module that moves and wraps, constant-rate
 * rotations, and particle effects that remove or deactivate themselves. The rest are child systems
 * played one frame late, a flickering lamp and a typewriter text. Each test reads its results from
 * named scene objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneMotionTests
{
    [Fact]
    public void AgentSpawnerSpawnsUnderItAtRandomPointsTurnedAboutYPollingEachSecond()
    {
        Play.Scene("Effects");
        Transform spawner = GameObject.Find("Spawner").transform;
        // The spawner starts with two children; counts at 1.9, 2.1, 3.9 and 4.1 s show agents
        // added just after 2 s and 4 s but not at 3 s.
        Host.Run(1.9f);
        Assert.Equal(2, spawner.childCount);
        Host.Run(0.2f);
        Assert.Equal(3, spawner.childCount);
        Host.Run(1.8f);
        Assert.Equal(3, spawner.childCount);
        Host.Run(0.2f);
        Assert.Equal(4, spawner.childCount);
        Host.Run(30f);
        // The first two children are not spawned agents, so Skip(2) leaves only agents.
        Transform[] agents = spawner.Cast<Transform>().Skip(2).ToArray();
        Assert.True(agents.Length > 15);
        // Each rotation must be a pure turn about y, while the yaw must differ between agents.
        Assert.All(agents, a => Assert.True(a.rotation == Quaternion.Euler(0, a.eulerAngles.y, 0)));
        Assert.True(agents.Select(a => a.eulerAngles.y).Distinct().Count() > 1);
        // Exactly two spawn positions are used, (11, 0, 0) and (10, 0, 1).
        Assert.Equal(2, agents.Select(a => a.position).Distinct().Count());
        Assert.All(agents, a => Assert.True(a.position == new Vector3(11, 0, 0) || a.position == new Vector3(10, 0, 1)));
    }

    [Fact]
    public void PlatformModuleMovesByManagerVelocityUntilPastActionPivotThenSnapsToOriginX()
    {
        Play.Scene("Effects");
        Transform module = GameObject.Find("Module1").transform;
        // After 20 steps the module is at x 10; one more step takes it past the pivot and it snaps
        // to x -10, then moves 0.5 per step.
        Host.Step(20);
        Assert.True(module.position == new Vector3(10, 1, 2));
        Host.Step(1);
        Assert.True(module.position == new Vector3(-10, 1, 2));
        Host.Step(1);
        Assert.True(module.position == new Vector3(-9.5f, 1, 2));
    }

    [Fact]
    public void AutoRotateAndKunaiTurnAtTheirDegreesPerSecond()
    {
        Play.Scene("Effects");
        Host.Run(1f);
        // After one second the pickup has turned 90 degrees about y and the kunai 45 about z, to
        // one decimal place.
        Assert.Equal(90f, GameObject.Find("Pickup").transform.eulerAngles.y, 1);
        Assert.Equal(45f, GameObject.Find("Kunai").transform.eulerAngles.z, 1);
    }

    [Fact]
    public void AutoDestructShurikenWaitsForChildSystemsThenDestroysOrDeactivatesAndRestartsOnEnable()
    {
        Play.Scene("Effects");
        GameObject fx = GameObject.Find("Blast"), pooled = GameObject.Find("PooledHit");
        // PooledHit deactivates by 0.6 s; reactivating restarts it, so it is still on 0.4 s later
        // and off again by 0.6 s.
        Host.Run(0.6f);
        Assert.False(pooled.activeSelf);
        pooled.SetActive(true);
        Host.Run(0.4f);
        Assert.True(pooled.activeSelf);
        Host.Run(0.2f);
        Assert.False(pooled.activeSelf);
        // Blast still exists at 1.9 s and is destroyed by 2.3 s; Unity's bool conversion is false
        // for a destroyed object.
        Host.Run(0.7f);
        Assert.True(fx);
        Host.Run(0.4f);
        Assert.False(fx);
    }

    [Fact]
    public void AutodestructWhenNoChildrenGoesOnceEmpty()
    {
        Play.Scene("Effects");
        GameObject smoke = GameObject.Find("Smoke");
        // Smoke survives to 2.9 s and is destroyed by 3.1 s.
        Host.Run(2.9f);
        Assert.True(smoke);
        Host.Run(0.2f);
        Assert.False(smoke);
    }

    [Fact]
    public void ShurikenThreadFixPlaysChildSystemsOneFrameAfterEnable()
    {
        Play.Scene("Effects");
        ParticleSystem[] systems = GameObject.Find("MuzzleFlash").GetComponentsInChildren<ParticleSystem>();
        Assert.Equal(2, systems.Length);
        // Neither child system plays on load; one step later both are playing.
        Assert.DoesNotContain(systems, s => s.isPlaying);
        Host.Step(1);
        Assert.All(systems, s => Assert.True(s.isPlaying));
    }

    [Fact]
    public void LightFlickerTogglesEachInterval()
    {
        Play.Scene("Effects");
        Light lamp = GameObject.Find("Lamp").GetComponent<Light>();
        // One step turns the lamp off; it is still off 0.25 s later, on by 0.75 s and off by 1.25
        // s, consistent with a half-second toggle.
        Host.Step(1);
        Assert.False(lamp.enabled);
        Host.Run(0.25f);
        Assert.False(lamp.enabled);
        Host.Run(0.5f);
        Assert.True(lamp.enabled);
        Host.Run(0.5f);
        Assert.False(lamp.enabled);
    }

    [Fact]
    public void TypeWriterRetypesItsTextOneCharacterPerTimeToTypeWithSound()
    {
        Play.Scene("Effects");
        Text text = GameObject.Find("Story").GetComponent<Text>();
        // The first character shows at load, the second arrives between 0.05 and 0.15 s, and all
        // of "Get ready!" by 1.15 s.
        Assert.Equal("G", text.text);
        Host.Run(0.05f);
        Assert.Equal("G", text.text);
        Host.Run(0.1f);
        Assert.Equal("Ge", text.text);
        Host.Run(1f);
        Assert.Equal("Get ready!", text.text);
        // "Get ready!" has 10 characters, so ten key sounds must be logged.
        Assert.Equal(10, Host.Log.Count(l => l == "Audio Story: Key at 1"));
    }
}

/*
 * Plays Tutorial2 through its stages. Each entry of play performs one stage's task. The loop then
 * waits for the object named after that TutorialStage value to disappear and the next one to
 * appear. It checks that each transition takes about three seconds, and tracks when the crouch
 * button, night-vision goggles and darkened lighting are active.
 */
using System;
using UnityEngine;
using Xunit;

public class Tutorial2Tests
{
    [Fact]
    public void Tutorial2PlaysThroughEveryStageToTheBoss()
    {
        Play.Scene("Tutorial2");
        Host.Step(2);
        var m = UnityEngine.Object.FindObjectOfType<LinearLevelManagerLvl2>();
        UIManager ui = UnityEngine.Object.FindObjectOfType<UIManager>();
        GameObject player = GameObject.Find("Player");
        Assert.All(m.OriginalDeactivate, g => Assert.True(g.activeSelf));
        Assert.False(GameObject.Find("EnemyPanel"));

        // Checks each foe is alive, overkills it and destroys its object.
        void Kill(Stats[] foes)
        {
            foreach (Stats s in foes)
            {
                Assert.True(s.Alive);
                s.Damage(1000f, Vector3.zero, Vector3.zero);
                UnityEngine.Object.Destroy(s.gameObject);
            }
        }
        void Walk(PlayerTrigger t) => player.transform.position = t.transform.position;
        void Gone(GameObject[] objs) => Array.ForEach(objs, UnityEngine.Object.Destroy);
        // The first stage replaces each enemy's events with a new Stats.Events before killing it.
        Action[] play =
        {
            () => Array.ForEach(m.enemies, s => Host.Set(s, "events", new Stats.Events()).Damage(1000f, Vector3.zero, Vector3.zero)), () => Walk(m.MoveToTutorialTrigger), () => Kill(m.enemies2),
            () => Walk(m.MoveToTutorialTrigger2), () => Kill(m.enemies3), () => Gone(m.UnlockTutorialObjs),
            () => Walk(m.MoveToTutorialTrigger3), () => Gone(m.BreakTutorialObjs),
            () => player.GetComponent<FPSRigidBodyWalker>().crouched = true, () => Walk(m.MoveToTutorialTriggerCrawl),
            () => Kill(m.enemiesCore), () => Gone(m.UnlockTutorialObjs2), () => ui.nightVisionGoggles.GetComponent<enableNightVision>().nightVision = true,
            () => Walk(m.MoveToTutorialTrigger4), () => Kill(m.enemies4), () => Kill(m.enemiesBoss)
        };
        float last = 0f;
        string[] stages = Enum.GetNames(typeof(LinearLevelManagerLvl2.TutorialStage));
        for (int i = 0; i < play.Length; i++)
        {
            play[i]();
            // Stage 15 is the last one and has no successor, so only its disappearance is awaited.
            Assert.True(Host.RunUntil(() => !GameObject.Find(stages[i]) && (i == 15 || GameObject.Find(stages[i + 1])), 10f), stages[i]);
            Assert.InRange(Time.time - last, 2.99f, 3.05f);
            last = Time.time;
            // The crouch button is shown from stage 7 up to, but not during, the last stage.
            Assert.Equal(i >= 7 && i < 15, ui.crouchButton.activeSelf);
            Assert.Equal(i >= 11 && i < 15, ui.nightVisionGoggles.activeSelf);
            // From stage 11 on, the directional light is off and the ambient light equals
            // Color32(15, 12, 15, 15).
            Assert.Equal(i >= 11, !m.directionalLight.activeSelf && RenderSettings.ambientLight == (Color)new Color32(15, 12, 15, 15));
        }
        // One second after the boss stage, every level ambience source is disabled.
        Host.Run(1f);
        Assert.All(m.LevelAmbience, a => Assert.False(a.enabled));
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
    }
}

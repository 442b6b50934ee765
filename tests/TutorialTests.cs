/*
 * Plays the first tutorial level. Each entry in stages pairs an action with the prompts that must
 * then appear and the objects that must be gone. Stage 0 is played while the loader is still up.
 * For each later stage the loop waits for its prompts and checks the three-second gap. It also
 * checks that the previous prompts and objects are gone, along with the fire button colour, the
 * gate unlock log and the ambience. Only then does it play that stage.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TutorialRunsEveryStageInOrderThreeSecondsApart()
    {
        Play.Scene("Tutorial");
        var m = UnityEngine.Object.FindObjectOfType<LinearLevelManager>();
        GameObject loader = UnityEngine.Object.FindObjectOfType<UIManager>().Loader;
        Image fire = UnityEngine.Object.FindObjectOfType<UIGamePlay>().fireButtonImage;
        GameObject panel = UIInformationManager.Instance.m_EnemyText.transform.parent.gameObject;
        // kill, walk and take return actions, so every stage can be built up front and run later.
        Action kill(Stats[] s) => () => Array.ForEach(s, e => e.Damage(1000f, Vector3.zero, Vector3.zero));
        Action walk(PlayerTrigger t) => () => m.player.transform.position = t.transform.position;
        Action take(GameObject g) => () => UnityEngine.Object.Destroy(g);
        var stages = new (Action play, GameObject[] prompts, GameObject[] objs)[] {
            (() => m.player.WeaponBehaviorComponent.bulletsPerClip = 30, m.GrabWeaponTutorial, new[] { m.TutorialGun }),
            (take(m.ammoPickup), m.PickUpAmmoTutorial, new GameObject[0]),
            (kill(m.enemies), m.ShootTutorial, m.ShootTutorialObjs),
            (walk(m.MoveToTutorialTrigger), m.MoveToTutorial, m.MoveToTutorialObjs),
            (kill(m.enemies2), m.ShootTutorial2, m.ShootTutorialObjs2),
            (() => Array.ForEach(m.UnlockTutorialObjs, UnityEngine.Object.Destroy), m.UnlockTutorial, new GameObject[0]),
            (walk(m.MoveToTutorialTrigger2), m.MoveToTutorial2, m.MoveToTutorialObjs2),
            (kill(m.enemiesHealth), m.ShootTutorialHealth, m.ShootTutorialObjsHealth),
            (take(m.healthPickup), m.PickupHealthTutorial, m.PickupHealthObjs),
            (walk(m.MoveToTutorialTrigger3), m.MoveToTutorial3, m.MoveToTutorialObjs3),
            (kill(m.enemies3), m.ShootTutorial3, m.ShootTutorialObjs3),
            (walk(m.MoveToTutorialTrigger4), m.MoveToTutorial4, m.MoveToTutorialObjs4),
            (kill(m.enemiesBoss), m.ShootTutorialBoss, m.ShootTutorialObjsBoss),
        };
        stages[0].play();
        // One second in, the loader is still up, the first prompt shows and the enemy panel is
        // hidden.
        Host.Run(1f);
        Assert.True(loader.activeSelf && m.GrabWeaponTutorial[0].activeSelf && !panel.activeSelf);
        Host.RunUntil(() => !loader.activeSelf, 5f);
        // Timing starts once the loader hides, so the first gap is measured from there.
        float last = Time.time;
        for (int i = 1; i < stages.Length; i++)
        {
            Assert.True(Host.RunUntil(() => stages[i].prompts.All(p => p.activeSelf), 10f), "stage " + i);
            Assert.InRange(Time.time - last, 3f, 3.05f);
            last = Time.time;
            Assert.DoesNotContain(stages[i - 1].prompts, p => p.activeSelf);
            Assert.DoesNotContain(stages[i - 1].objs, o => o);
            // The fire button is white from stage 3 on, once the first shooting stage has run.
            Assert.Equal(i > 2, fire.color == Color.white);
            // The gate unlock animation appears in the log from stage 5, after the unlock stage.
            Assert.Equal(i > 4, Play.Logged("Animation Gate: Unlock (Default)"));
            Assert.True(m.LevelAmbience.All(a => a.enabled));
            stages[i].play();
        }
        // 3.1 s after the boss dies, its prompts, its objects and all ambience must be gone.
        Host.Run(3.1f);
        Assert.DoesNotContain(m.ShootTutorialBoss, p => p.activeSelf);
        Assert.DoesNotContain(m.ShootTutorialObjsBoss, o => o);
        Assert.DoesNotContain(m.LevelAmbience, a => a.enabled);
        // With the manager disabled, the enemy panel must be active.
        m.enabled = false;
        Assert.True(panel.activeSelf);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }
}

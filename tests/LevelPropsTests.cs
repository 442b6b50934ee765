/*
 * Checks small props in the Props scene: the gate lock, timed bomb, mount, attack limb, grid
 * sensor, enemy assignment and zoom button. It also checks a BaseCharacterController subclass in a
 * scene of its own. Find<T> gets a component from a named object. Hero appends each state callback
 * the base controller invokes to calls, writing "?" when a callback gets an unexpected argument,
 * so one string compare checks both order and arguments.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class LevelPropsTests
{
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public class Hero : BaseCharacterController
    {
        public string calls = "";

        protected override void Start()
        {
            base.Start();
            EnterState[idleStateHash] = s => calls += "enter idle,";
            // An update callback must get the frame's Time.deltaTime. Leaving idle must name the
            // locomotion state, and entering locomotion must name idle.
            UpdateState[idleStateHash] = dt => calls += dt == Time.deltaTime ? "idle," : "?";
            LeaveState[idleStateHash] = s => calls += s.fullPathHash == locoStateHash ? "leave idle for loco," : "?";
            EnterState[locoStateHash] = s => calls += s.fullPathHash == idleStateHash ? "enter loco from idle," : "?";
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            // Adding the orientation update to FixedUpdate is what lets the last test expect the
            // hero to turn to face its target.
            UpdateOreintation();
        }
    }

    [Fact]
    public void GateTurnsGreenAndChimesOnceAfterLockBreaksThenOpensDoor()
    {
        Play.Scene("Props");
        openGate gate = Find<openGate>("Gate");
        Renderer indicator = Find<Renderer>("LockIndicator");
        Host.Step(1);
        // After the lock breaks, the indicator is still red and the gate locked at 0.3 s. By 1.3 s
        // the indicator is green and the gate unlocked, with exactly one Success sound. OpenDoor
        // plays its animation once and disables the gate.
        Find<BreakableObjectNew>("Lock").broken = true;
        Host.Run(0.3f);
        Assert.True(indicator.material.color == Color.red);
        Assert.False(gate.unlocked);
        Host.Run(1f);
        Assert.True(indicator.material.color == Color.green);
        Assert.True(gate.unlocked);
        Assert.Single(Host.Log, "Audio Player: Success at 0.45");
        gate.OpenDoor();
        Assert.Single(Host.Log, "Animation Gate: doorOpenSample1 (Once)");
        Assert.False(gate.enabled);
    }

    [Fact]
    public void TimedBombExplodesAfterCountdownDamagingPlayerInRadius()
    {
        Play.Scene("Props");
        FPSPlayer player = Find<FPSPlayer>("Player");
        GameObject bomb = GameObject.Find("Bomb");
        // The bomb must still exist at 4.9 s and be gone by 5.9 s, halving the player's 100 hit
        // points and logging one Explosion.
        Host.Run(4.9f);
        Assert.True(bomb);
        Assert.Equal(100f, player.hitPoints);
        Host.Run(1f);
        Assert.False(bomb);
        Assert.Equal(50f, player.hitPoints);
        Assert.Single(Host.Log, "Explosion");
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
        GameObject second = Scenes.Make("Bomb2", null, new Vector3(20f, 0f, 0f));
        // A second bomb handed to the same timer must survive another second.
        Find<timedBombDetonate>("BombTimer").bombToGo = second.AddComponent<ExplosiveObjectNew>();
        Host.Run(1f);
        Assert.True(second);
    }

    [Fact]
    public void MountedAnimalShowsMountByActiveAnimalAndHidesBoth()
    {
        Play.Scene("Props");
        MountedAnimal mount = Find<MountedAnimal>("Mount");
        string Shown() => (mount.mountanimal1.activeSelf ? "1" : "") + (mount.mountanimal2.activeSelf ? "2" : "");
        string Activate(int animal)
        {
            mount.activeAnimal = animal;
            mount.Activatemount();
            return Shown();
        }
        // Activating animal 2 shows mount 2 without hiding mount 1, so both show. Deactivatemount
        // hides both, and animal 0 shows neither.
        Assert.Equal("1", Activate(1));
        Assert.Equal("12", Activate(2));
        mount.Deactivatemount();
        Assert.Equal("", Shown());
        Assert.Equal("", Activate(0));
    }

    [Fact]
    public void AttackLimbTogglesItsCollider()
    {
        Play.Scene("Props");
        Find<AttackLimb>("Fist").Enable(false);
        Assert.False(Find<BoxCollider>("Fist").enabled);
        Find<AttackLimb>("Fist").Enable(true);
        Assert.True(Find<BoxCollider>("Fist").enabled);
    }

    [Fact]
    public void GridObjectFillsAndClearsAIPlayerSlotNamedAfterSevenCharacters()
    {
        Play.Scene("Props");
        AIPlayer ai = Find<AIPlayer>("AI");
        Transform mover = GameObject.Find("Mover").transform;
        Host.Step(1);
        // Moving Mover onto Sensor_2 must fill slot 2 and only that slot. Moving it to x 29 must
        // clear the slot again.
        Assert.Null(ai.detectionArray[2]);
        mover.position = GameObject.Find("Sensor_2").transform.position;
        Host.Step(1);
        Assert.Equal(new GameObject[] { null, null, mover.gameObject }, ai.detectionArray);
        mover.position = new Vector3(29, 0, 0);
        Host.Step(1);
        Assert.Null(ai.detectionArray[2]);
    }

    [Fact]
    public void AssignEnemyTargetsCameraKickPlayerAndTurnsIdleStatesToFollowOnce()
    {
        Play.Scene("Props");
        Enemy[] enemies = { Find<Enemy>("Enemy1"), Find<Enemy>("Enemy2") };
        Host.Step(1);
        Assert.All(enemies, e => Assert.Same(GameObject.Find("Player").transform, e.target));
        Assert.All(enemies, e => Assert.Equal(Enemy.State.Follow, e.state));
        // Setting both back to Idle must stick, showing that targeting and the switch to Follow
        // happen only on the first step.
        foreach (Enemy e in enemies)
            e.state = Enemy.State.Idle;
        Host.Step(1);
        Assert.All(enemies, e => Assert.Equal(Enemy.State.Idle, e.state));
    }

    [Fact]
    public void ZoomButtonClickTogglesTheSceneInputControlZoom()
    {
        Play.Scene("Props");
        Host.Step(1);
        Find<Button>("ZoomButton").onClick.Invoke();
        // Each click flips zoomed, so two clicks return it to false.
        Assert.True(Find<InputControl>("InputControl").zoomed);
        Find<Button>("ZoomButton").onClick.Invoke();
        Assert.False(Find<InputControl>("InputControl").zoomed);
    }

    [Fact]
    public void CharacterControllerRunsStateCallbacksEasesMotionTurnsAndLooksAtTarget()
    {
        Hero hero = null;
        GameObject target = null;
        Host.Reset();
        Host.Scene("T", () =>
        {
            hero = Add<Hero>("Hero");
            target = Make("Target", null, new Vector3(10, 0, 0));
        });
        Host.Load("T");
        Animator animator = hero.GetComponent<Animator>();
        animator.Play("Base Layer.Idle");
        Host.Step(2);
        animator.Play("Base Layer.Locomotion");
        Host.Step(1);
        // Playing Idle and stepping twice gives the enter call and two updates. The switch to
        // Locomotion gives leave then enter, in that order.
        Assert.Equal("enter idle,idle,idle,leave idle for loco,enter loco from idle,", hero.calls);
        Assert.Equal(0f, animator.GetFloat("MotionType"));
        Host.Set(hero, "targetEnemy", target);
        Host.Step(1);
        // With a target, one step raises MotionType and lookAtWeight from 0 to 1/30. The look-at
        // point is the target's position raised 1.7 on y.
        Assert.Equal(1 / 30f, animator.GetFloat("MotionType"), 5);
        Assert.Equal(1 / 30f, animator.lookAtWeight, 5);
        Assert.True(animator.lookAtPosition == new Vector3(10, 1.7f, 0));
        Host.Run(2f);
        Assert.True(animator.GetFloat("MotionType") > 0.95f);
        Assert.True(hero.transform.forward == Vector3.right);
        // Clearing the target must ease both values back below 0.05 within 2 s.
        Host.Set(hero, "targetEnemy", null);
        Host.Run(2f);
        Assert.True(animator.GetFloat("MotionType") < 0.05f);
        Assert.True(animator.lookAtWeight < 0.05f);
    }
}

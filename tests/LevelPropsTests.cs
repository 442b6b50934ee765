using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class LevelPropsTests
{
    static void Load(System.Action build) { Host.Reset(); Host.Scene("T", build); Host.Load("T"); }

    public class SetState : MonoBehaviour
    {
        public Enemy.State state;
        void Start() => GetComponent<Enemy>().state = state;
    }

    public class Hero : BaseCharacterController
    {
        public string calls = "";

        protected override void Start()
        {
            base.Start();
            EnterState[idleStateHash] = s => calls += "enter idle,";
            UpdateState[idleStateHash] = dt => calls += dt == Time.deltaTime ? "idle," : "?";
            LeaveState[idleStateHash] = s => calls += s.fullPathHash == locoStateHash ? "leave idle for loco," : "?";
            EnterState[locoStateHash] = s => calls += s.fullPathHash == idleStateHash ? "enter loco from idle," : "?";
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            UpdateOreintation();
        }
    }

    [Fact]
    public void GateTurnsGreenAndChimesOnceAfterLockBreaksThenOpensDoor()
    {
        openGate gate = null;
        BreakableObjectNew lockObject = null;
        Renderer indicator = null;
        Load(() =>
        {
            Add<FPSPlayer>("Player").gameObject.AddComponent<AudioSource>();
            lockObject = Add<BreakableObjectNew>("Lock");
            indicator = Add<MeshRenderer>("LockIndicator");
            gate = Add<openGate>("Gate");
            gate.animz = gate.gameObject.AddComponent<Animation>();
            gate.trigger1 = lockObject;
            gate.lockIndicator = indicator.gameObject;
            gate.checkTimer = 0.5f;
            gate.successSound = new AudioClip { name = "Success" };
        });
        Host.Step(1);
        lockObject.broken = true;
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
        FPSPlayer player = null;
        ExplosiveObjectNew bomb = null;
        Load(() =>
        {
            player = Add<FPSPlayer>("Player");
            bomb = Add<ExplosiveObjectNew>("Bomb");
            bomb.transform.position = new Vector3(3, 0, 0);
            timedBombDetonate timer = Add<timedBombDetonate>("BombTimer");
            timer.bombToGo = bomb;
            timer.countDownTimer = 2f;
        });
        Host.Run(1.9f);
        Assert.True(bomb);
        Assert.Equal(100f, player.hitPoints);
        Host.Run(1f);
        Assert.False(bomb);
        Assert.Equal(50f, player.hitPoints);
        Assert.Single(Host.Log, "Explosion");
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void MountedAnimalShowsMountByActiveAnimalAndHidesBoth()
    {
        MountedAnimal mount = null;
        Load(() =>
        {
            mount = Add<MountedAnimal>("Mount");
            (mount.mountanimal1 = Make("Horse", mount.transform)).SetActive(false);
            (mount.mountanimal2 = Make("Camel", mount.transform)).SetActive(false);
        });
        string Shown() => (mount.mountanimal1.activeSelf ? "1" : "") + (mount.mountanimal2.activeSelf ? "2" : "");
        string Activate(int animal)
        {
            mount.activeAnimal = animal;
            mount.Activatemount();
            return Shown();
        }
        Assert.Equal("1", Activate(1));
        Assert.Equal("12", Activate(2));
        mount.Deactivatemount();
        Assert.Equal("", Shown());
        Assert.Equal("", Activate(0));
        Assert.Equal("", Activate(3));
    }

    [Fact]
    public void AttackLimbTogglesItsOwnColliderOnly()
    {
        BoxCollider fist = null, toe = null;
        AttackLimb foot = null;
        Load(() =>
        {
            (fist = Add<BoxCollider>("Fist")).gameObject.AddComponent<AttackLimb>();
            foot = Add<AttackLimb>("Foot");
            toe = Add<BoxCollider>("Toe", foot.transform);
        });
        fist.GetComponent<AttackLimb>().Enable(false);
        Assert.False(fist.enabled);
        fist.GetComponent<AttackLimb>().Enable(true);
        Assert.True(fist.enabled);
        foot.Enable(false);
        Assert.True(toe.enabled);
    }

    [Fact]
    public void GridObjectFillsAndClearsAIPlayerSlotNamedAfterSevenCharacters()
    {
        AIPlayer ai = null;
        Transform mover = null;
        Load(() =>
        {
            (ai = Add<AIPlayer>("AI")).detectionArray = new GameObject[3];
            Add<GridObjectController>("Sensor_2", Make("Grid", ai.transform).transform).gameObject.AddComponent<BoxCollider>().isTrigger = true;
            (mover = Make("Mover", null, new Vector3(9, 0, 0)).transform).gameObject.AddComponent<Rigidbody>();
            mover.gameObject.AddComponent<BoxCollider>();
        });
        Host.Step(1);
        Assert.Null(ai.detectionArray[2]);
        mover.position = Vector3.zero;
        Host.Step(1);
        Assert.Same(mover.gameObject, ai.detectionArray[2]);
        mover.position = new Vector3(9, 0, 0);
        Host.Step(1);
        Assert.Null(ai.detectionArray[2]);
    }

    [Fact]
    public void AssignEnemyTargetsCameraKickPlayerAndTurnsIdleStatesToFollowOnce()
    {
        GameObject player = null;
        var enemies = new List<Enemy>();
        Load(() =>
        {
            player = Make("Player");
            Camera camera = Add<Camera>("Camera");
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<CameraKick>().playerObj = player;
            for (Enemy.State state = Enemy.State.Initial; state < Enemy.State.Follow; state++)
            {
                enemies.Add(Add<Enemy>("Enemy" + state));
                enemies[(int)state].gameObject.AddComponent<assignEnemy>();
                enemies[(int)state].gameObject.AddComponent<SetState>().state = state;
            }
        });
        Host.Step(1);
        Assert.All(enemies, e => Assert.Same(player.transform, e.target));
        Assert.All(enemies, e => Assert.Equal(Enemy.State.Follow, e.state));
        enemies.ForEach(e => e.state = Enemy.State.Idle);
        Host.Step(1);
        Assert.All(enemies, e => Assert.Equal(Enemy.State.Idle, e.state));
    }

    [Fact]
    public void ZoomButtonClickTogglesTheSceneInputControlZoom()
    {
        Button button = null;
        InputControl input = null;
        Load(() =>
        {
            button = Add<Button>("ZoomButton");
            Add<UIZoomButton>("Zoom").ZoomButton = button;
            input = Add<InputControl>("InputControl");
        });
        Host.Step(1);
        button.onClick.Invoke();
        Assert.True(input.zoomed);
        button.onClick.Invoke();
        Assert.False(input.zoomed);
    }

    [Fact]
    public void CharacterControllerRunsStateCallbacksEasesMotionTurnsAndLooksAtTarget()
    {
        Hero hero = null;
        GameObject target = null;
        Load(() =>
        {
            hero = Add<Hero>("Hero");
            target = Make("Target", null, new Vector3(10, 0, 0));
        });
        Animator animator = hero.GetComponent<Animator>();
        animator.Play("Base Layer.Idle");
        Host.Step(2);
        animator.Play("Base Layer.Locomotion");
        Host.Step(1);
        Assert.Equal("enter idle,idle,idle,leave idle for loco,enter loco from idle,", hero.calls);
        Assert.Equal(0f, animator.GetFloat("MotionType"));
        Host.Set(hero, "targetEnemy", target);
        Host.Step(1);
        Assert.Equal(1 / 30f, animator.GetFloat("MotionType"), 5);
        Assert.Equal(1 / 30f, animator.lookAtWeight, 5);
        Assert.True(animator.lookAtPosition == new Vector3(10, 1.7f, 0));
        Host.Run(2f);
        Assert.True(animator.GetFloat("MotionType") > 0.95f);
        Assert.True(hero.transform.forward == Vector3.right);
        Host.Set(hero, "targetEnemy", null);
        Host.Run(2f);
        Assert.True(animator.GetFloat("MotionType") < 0.05f);
        Assert.True(animator.lookAtWeight < 0.05f);
    }
}

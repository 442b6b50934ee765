/*
 * Builds the "Props" scene from separate interactive objects: a player with a separate kicking
 * camera, a lock guarding a gate, a timed bomb, a mount with two hidden animals, an attack limb,
 * an AI with a grid of trigger sensors and a nearby rigidbody, two enemies in different starting
 * states, and a zoom button. The components are linked by writing fields directly, so each
 * referenced object is made before the field that points to it.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Props()
    {
        FPSPlayer player = Add<FPSPlayer>("Player");
        player.gameObject.AddComponent<AudioSource>();
        GameObject camera = Make("Camera", null, new Vector3(0f, 1.7f, 0f));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraKick>().playerObj = player.gameObject;

        BreakableObjectNew lockObject = Make("Lock", null, new Vector3(0f, 1f, 10f)).AddComponent<BreakableObjectNew>();
        openGate gate = Make("Gate", null, new Vector3(0f, 0f, 12f)).AddComponent<openGate>();
        gate.animz = gate.gameObject.AddComponent<Animation>();
        gate.trigger1 = lockObject;
        // The indicator's local offset puts it at world position (2, 2, 12).
        gate.lockIndicator = Make("LockIndicator", gate.transform, new Vector3(2f, 2f, 0f));
        gate.lockIndicator.AddComponent<MeshRenderer>();
        gate.checkTimer = 0.5f;
        gate.successSound = new AudioClip { name = "Success" };

        timedBombDetonate bombTimer = Add<timedBombDetonate>("BombTimer");
        bombTimer.bombToGo = Make("Bomb", null, new Vector3(3f, 0f, 0f)).AddComponent<ExplosiveObjectNew>();
        bombTimer.countDownTimer = 5f;

        MountedAnimal mount = Make("Mount", null, new Vector3(-10f, 0f, 0f)).AddComponent<MountedAnimal>();
        (mount.mountanimal1 = Make("Horse", mount.transform)).SetActive(false);
        (mount.mountanimal2 = Make("Camel", mount.transform)).SetActive(false);

        Make("Fist", null, new Vector3(0.5f, 1f, 1f)).AddComponent<BoxCollider>().gameObject.AddComponent<AttackLimb>();

        AIPlayer ai = Make("AI", null, new Vector3(20f, 0f, 0f)).AddComponent<AIPlayer>();
        // The array gets three empty slots, and nothing is placed in them here.
        ai.detectionArray = new GameObject[3];
        Transform grid = Make("Grid", ai.transform).transform;
        // The sensors sit at local z 0, 3 and 6 under the AI at x 20, and each has a trigger box.
        for (int i = 0; i < 3; i++)
            Make("Sensor_" + i, grid, new Vector3(0f, 0f, 3f * i)).AddComponent<GridObjectController>().gameObject.AddComponent<BoxCollider>().isTrigger = true;
        // The mover starts 9 units along x from the AI.
        GameObject mover = Make("Mover", null, new Vector3(29f, 0f, 0f));
        mover.AddComponent<Rigidbody>();
        mover.AddComponent<BoxCollider>();

        // Enemy1 starts Idle at (0, 0, 30), and Enemy2 starts Patrol at (5, 0, 30).
        Enemy.State[] states = { Enemy.State.Idle, Enemy.State.Patrol };
        for (int i = 0; i < states.Length; i++)
        {
            Enemy enemy = Make("Enemy" + (i + 1), null, new Vector3(5f * i, 0f, 30f)).AddComponent<Enemy>();
            enemy.state = states[i];
            enemy.gameObject.AddComponent<assignEnemy>();
        }

        Add<InputControl>("InputControl");
        Add<UIZoomButton>("Zoom").ZoomButton = Add<Button>("ZoomButton", Make("Canvas").transform);
    }
}

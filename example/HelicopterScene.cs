/*
 * Builds the "Helicopter" scene: a ground slab, a tagged first-person player with a camera, a cube
 * pickup manager, inactive bullet and explosion prefabs, and an NPC helicopter whose behaviour is
 * split across several components on one object. Most settings go through Host.Set as alternating
 * member-name and value pairs. Later components receive objects made earlier, such as the cube
 * manager, the turret and muzzle transforms, the body renderer and the prefabs, so those objects
 * have to exist first.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static void Helicopter()
    {
        // The slab is centred at y -0.5 and is 1 high, so its top face is at y 0, and the player's
        // 2-high collider centred at y 1 rests exactly on it.
        Make("Ground", null, new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(300, 1, 300);
        GameObject player = Make("FPS Player", null, Vector3.up);
        player.tag = "Player";
        player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        // The camera is a child 0.8 above the player's centre, which puts it at world y 1.8.
        GameObject eye = Make("Camera", player.transform, new Vector3(0, 0.8f, 0));
        eye.tag = "MainCamera";
        player.AddComponent<FPSPlayer>().playerCamera = eye.AddComponent<Camera>();

        GameObject cube = Host.Prefab("Cube");
        cube.AddComponent<MeshRenderer>();
        CubePickupManager cubes = Host.Set(Add<CubePickupManager>("CubePickupManager"), "cubePrefab", cube, "numberOfBlocks", 3, "spread", 1.5f);

        GameObject bullet = Host.Prefab("HelicopterBullet");
        // Bullets go on layer 9. The layer mask of 1 given to the attack component below covers
        // only layer 0, so it leaves them out.
        bullet.layer = 9;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BoxCollider>().size = Vector3.one * 0.3f;
        Host.Set(bullet.AddComponent<HelicopterBullet>(), "speed", 50, "secondsForDestroy", 3, "damage", 5, "radiusForAreaDamage", 3, "areaDamage", 2);
        // Both prefabs are left inactive and handed to the pooling component below.
        bullet.SetActive(false);
        GameObject explosion = Host.Prefab("Explosion");
        Host.Set(explosion.AddComponent<ExplosionDestroy>(), "secondsToDestroy", 1);
        explosion.SetActive(false);

        // The helicopter starts at (0, 15, 70), about 71.4 units from the player (70 along z and
        // 14 up), which is farther than the listenerRange of 60 set below.
        GameObject heli = Make("NPC-Helicopter", null, new Vector3(0, 15, 70));
        Transform body = Make("Body", heli.transform).transform;
        MeshRenderer renderer = body.gameObject.AddComponent<MeshRenderer>();
        renderer.material.color = Color.gray;
        Transform turret = Make("TurretGun", body, new Vector3(0, -1, 1)).transform;
        Transform muzzle = Make("Muzzle", turret, Vector3.forward).transform;
        Transform search = Make("SearchingWaypoints", heli.transform).transform;
        // Four searching waypoints sit 10 units right, forward, left and back. They are children
        // of the helicopter, so they move with it.
        foreach (Vector3 point in new[] { Vector3.right, Vector3.forward, Vector3.left, Vector3.back })
            Make("SearchingWaypoint", search, point * 10);
        // The first patrol waypoint is the helicopter's starting position, and the second lies 30
        // units nearer the player along z.
        Transform[] waypoints = { Make("Waypoint", null, new Vector3(0, 15, 70)).transform, Make("Waypoint", null, new Vector3(0, 15, 40)).transform };

        Host.Set(heli.AddComponent<FlyingMovementController>(), "speed", 8, "turnSpeed", 90, "waypoints", waypoints, "minimumChaseDistance", 20, "eightSize", 8, "eightSpeed", 1.5f, "searchingWaypoints", search);
        Host.Set(heli.AddComponent<FlyingObjectStatesController>(), "cubeManager", cubes, "numberOfCubes", 2, "secondsToWaitForChase", 2,
            "secondsToWaitForSearching", 2, "secondsToStopSearching", 10, "secondsToChangeAttack", 6);
        Host.Set(heli.AddComponent<FlyingObjectAttack>(), "listenerRange", 60, "attackRange", 35, "rangeToSearch", 5, "heightOffset", 1,
            "layerMask", (LayerMask)1, "turrenGunTransform", turret, "bulletInstantiationTransform", muzzle, "ghostObject", Make("Ghost").transform,
            "minmumTurretRotation", -10, "maximumTurretRotation", 70, "numberOfBulletsPerFire", 3, "fireRate", 1.5f, "bulletRate", 0.2f, "inaccuracyDegree", 3,
            "numberOfBulletsPerFireForEight", 6, "fireRateForEight", 0.5f, "bulletRateForEight", 0.1f, "turretAngles", 25);
        // Only the body renderer is listed. The skinned-renderer list is empty but not null.
        Host.Set(heli.AddComponent<FlyingObjectDamaged>(), "health", 100, "damageValue", 2,
            "vehicleRenderers", new List<MeshRenderer> { renderer }, "vehicleSkinRenderers", new List<SkinnedMeshRenderer>());
        Host.Set(heli.AddComponent<FlyingObjectAnimations>(), "body", body, "tiltPerSpeed", 1.5f, "maxTilt", 15, "tiltSpeed", 20);
        Host.Set(heli.AddComponent<BulletPooling>(), "helicopterBullet", bullet, "bulletPoolNumber", 20, "explosionPrefab", explosion, "explosionPoolNumber", 10);
        Host.Set(heli.AddComponent<HelicopterSoundManager>(), "audioSource", heli.AddComponent<AudioSource>(),
            "helicopterExplosionClip", new AudioClip { name = "HelicopterExplosion" }, "bulletExplosionClip", new AudioClip { name = "BulletExplosion" });
    }
}

/*
 * Exercises the Helicopter scene's flying enemy: its state changes, bullets, bullet pool, damage,
 * turret aim and destruction. States are read from Host.Log lines starting "Helicopter state", and
 * impacts from lines ending "BulletExplosion at 1". Bullets() counts only HelicopterBullet objects
 * that are active themselves, so pooled bullets that have been switched off drop out of the count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HelicopterTests
{
    static int Bullets() => Resources.FindObjectsOfTypeAll<HelicopterBullet>().Count(b => b.gameObject.activeSelf);

    [Fact]
    public void HelicopterFliesChasesAttacksAndShootsThePlayer()
    {
        Play.Scene("Helicopter");
        // Within 10 s the helicopter must reach its first attack. Half a second later three
        // bullets are in flight, and 1.2 s after that none are.
        Assert.True(Host.RunUntil(() => Play.Logged("Helicopter state: ATTACK 0"), 10));
        Host.Run(0.5f);
        Assert.Equal(3, Bullets());
        Host.Run(1.2f);
        Assert.Equal(0, Bullets());
        Host.Run(13);
        var log = Host.Log.ToList();
        // Counts impacts from the first ATTACK 1 line up to the next ATTACK 0 line, expecting 18.
        Assert.Equal(18, log.Skip(log.IndexOf("Helicopter state: ATTACK 1")).TakeWhile(l => l != "Helicopter state: ATTACK 0").Count(l => l.EndsWith("BulletExplosion at 1")));
        // IndexOf with a start index finds the ATTACK 0 that follows the first ATTACK 1, not the
        // first ATTACK 0 in the log. Counting starts one line after it and stops at the next state
        // line, expecting 3 impacts.
        Assert.Equal(3, log.Skip(log.IndexOf("Helicopter state: ATTACK 0", log.IndexOf("Helicopter state: ATTACK 1")) + 1).TakeWhile(l => !l.StartsWith("Helicopter state")).Count(l => l.EndsWith("BulletExplosion at 1")));
        // Substring(18) strips the 18-character "Helicopter state: " prefix, leaving FLIGHT, CHASE
        // and "ATTACK 0" as the first three states.
        Assert.Equal(new[] { "FLIGHT", "CHASE", "ATTACK 0" }, log.Where(l => l.StartsWith("Helicopter state")).Take(3).Select(l => l.Substring(18)));
        // The player must be hurt but still alive.
        Assert.InRange(Object.FindObjectOfType<FPSPlayer>().hitPoints, 1, 99);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    [Fact]
    public void CoverGivesFlightAndLostAimSearchesThenFliesAgain()
    {
        Play.Scene("Helicopter");
        // A 60 by 20 by 1 box at z 5 is expected to block sight, so no CHASE appears in 8 s.
        // Hiding the wall lets the attack start, and showing it again should bring SEARCH 2 to 2.1
        // s after aim is lost.
        GameObject wall = Scenes.Make("Wall", null, new Vector3(0, 10, 5));
        wall.AddComponent<BoxCollider>().size = new Vector3(60, 20, 1);
        Host.Run(8);
        Assert.DoesNotContain("Helicopter state: CHASE", Host.Log);
        wall.SetActive(false);
        Assert.True(Host.RunUntil(() => Play.Logged("Helicopter state: ATTACK 0"), 10));
        wall.SetActive(true);
        float lost = Time.time;
        Assert.True(Host.RunUntil(() => Play.Logged("Helicopter state: SEARCH"), 5));
        Assert.InRange(Time.time - lost, 2, 2.1f);
        GameObject.Find("FPS Player").transform.position = new Vector3(0, 1, -15);
        // seen marks the log length after the player is moved, so only a FLIGHT logged after the
        // move counts, not the one at the start.
        int seen = Host.Log.Count;
        Assert.True(Host.RunUntil(() => Host.Log.Skip(seen).Contains("Helicopter state: FLIGHT"), 15));
        // The lower bound of 2 + 10 + 2 = 14 s and the upper bound of 14.1 s are both measured
        // from when the wall came back.
        Assert.InRange(Time.time - lost, 2 + 10 + 2, 14.1f);
    }

    [Fact]
    public void BulletHurtsPlayerHitsGroundAroundAndKillsEnemy()
    {
        Play.Scene("Helicopter");
        // Disabling the state controller stops the helicopter firing, so only bullets placed by
        // Fire are in play.
        Object.FindObjectOfType<FlyingObjectStatesController>().enabled = false;
        Host.Step(1);
        FPSPlayer player = Object.FindObjectOfType<FPSPlayer>();
        // Fire takes a pooled bullet and places it at height 3.5 above x. Euler(90, 0, 0) turns
        // its forward axis straight down. Fire then activates the bullet and steps 10 times.
        GameObject Fire(float x)
        {
            GameObject bullet = Object.FindObjectOfType<BulletPooling>().GetBullet();
            bullet.transform.position = new Vector3(x, 3.5f, 0);
            bullet.transform.rotation = Quaternion.Euler(90, 0, 0);
            bullet.SetActive(true);
            Host.Step(10);
            return bullet;
        }

        // A hit at x 0 costs 5 (100 to 95) with no explosion sound. A bullet landing at x 2 costs
        // 2 (95 to 93) and leaves an explosion that is gone within 1 s.
        Assert.False(Fire(0).activeSelf);
        Assert.Equal(95, player.hitPoints);
        Assert.False(Play.Logged("Audio NPC-Helicopter: BulletExplosion at 1"));

        Assert.False(Fire(2).activeSelf);
        Assert.Equal(93, player.hitPoints);
        Assert.True(Play.Logged("Audio NPC-Helicopter: BulletExplosion at 1"));
        Assert.NotNull(Object.FindObjectOfType<ExplosionDestroy>());
        Host.Run(1);
        Assert.Null(Object.FindObjectOfType<ExplosionDestroy>());

        GameObject enemy = Scenes.Make("Enemy", null, new Vector3(20, 1, 0));
        enemy.tag = "Enemy";
        enemy.AddComponent<BoxCollider>().isTrigger = true;
        Stats stats = enemy.AddComponent<Stats>();
        stats.maxHealth = 50;
        enemy.AddComponent<CharacterDamage>();
        // The enemy, with 50 health, must be killed by one shot. Its object is then destroyed, so
        // it tests false, and the bullet's collider turns off. The bullet itself only deactivates
        // 3 to 3.1 s after firing.
        Host.Step(1);
        float fired = Time.time;
        GameObject shot = Fire(20);
        Assert.Equal(0, stats.Health);
        Assert.False(enemy);
        Assert.False(shot.GetComponent<BoxCollider>().enabled);
        Assert.True(Host.RunUntil(() => !shot.activeSelf, 4));
        Assert.InRange(Time.time - fired, 3, 3.1f);

        // The same object coming back shows the pool reuses spent bullets. A direct hit then takes
        // the player from 93 to 88.
        Assert.Same(shot, Fire(0));
        Assert.False(shot.activeSelf);
        Assert.Equal(88, player.hitPoints);
        float Launch()
        {
            GameObject bullet = Object.FindObjectOfType<BulletPooling>().GetBullet();
            bullet.SetActive(true);
            return bullet.GetComponent<Rigidbody>().velocity.magnitude;
        }
        float speed = Launch();
        // Launch speed must match to 3 decimals when fixedDeltaTime is 1/30 as well as 1/60. The
        // finally block restores 1/60 because Time is static and shared with later tests.
        Time.fixedDeltaTime = 1f / 30f;
        try
        {
            Host.Step(1);
            Assert.Equal(speed, Launch(), 3);
        }
        finally
        {
            Time.fixedDeltaTime = 1f / 60f;
        }
    }

    [Fact]
    public void TurretKeepsItsHeadingWhenItPitches()
    {
        Play.Scene("Helicopter");
        Host.Step(1);
        FlyingObjectAttack attack = Object.FindObjectOfType<FlyingObjectAttack>();
        Transform turret = GameObject.Find("TurretGun").transform;
        turret.localEulerAngles = new Vector3(0, 30, 0);
        attack.AimToPlayer(GameObject.Find("FPS Player").transform.position);
        // Aiming must keep the 30 degree yaw. After Shoot2 the turret is expected at pitch 25 with
        // yaw still 30.
        Assert.Equal(30, turret.localEulerAngles.y, 2);
        attack.Shoot2();
        Assert.Equal(new Vector3(25, 30, 0).ToString(), turret.localEulerAngles.ToString());
    }

    [Fact]
    public void DamageFlashesRedAndDestructionLeavesTintedCubes()
    {
        Play.Scene("Helicopter");
        Host.Step(1);
        GameObject heli = GameObject.Find("NPC-Helicopter");
        Material material = heli.GetComponentInChildren<MeshRenderer>().material;
        // 25 damage shows red at 0.45 s and gray again by 0.55 s. A second 25 destroys the
        // helicopter.
        heli.GetComponent<FlyingObjectDamaged>().ApplyDamage(25);
        Host.Run(0.45f);
        Assert.Equal(Color.red, material.color);
        Host.Run(0.1f);
        Assert.Equal(Color.gray, material.color);
        heli.GetComponent<FlyingObjectDamaged>().ApplyDamage(25);
        Host.Step(1);
        Assert.False(heli);
        MeshRenderer[] cubes = Resources.FindObjectsOfTypeAll<MeshRenderer>().Where(r => r.name == "Cube(Clone)").ToArray();
        Assert.Equal(6, cubes.Length);
        // The six cube fragments must share the very material instance the helicopter used, not
        // copies.
        Assert.All(cubes, cube => Assert.Same(material, cube.material));
    }
}

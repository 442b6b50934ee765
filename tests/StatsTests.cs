/*
 * Tests Stats on a real Horde enemy for damage, its number popup and death. A bare target built by
 * Target covers power-up multipliers, difficulty-scaled health and the killing blow. Target resets
 * the host and adds a player. It may add a DynamicDifficultyManager with current and previous
 * difficulty. It then adds a Stats with 100 max health and fresh events, and steps once so they
 * start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class StatsTests
{
    static Stats Target(params float[] difficulty)
    {
        Host.Reset();
        Scenes.Add<FPSPlayer>("Player");
        if (difficulty.Length > 0)
            Host.Set(Scenes.Add<DynamicDifficultyManager>("Difficulty"), "difficulty", difficulty[0], "previousDifficulty", difficulty[1]);
        Stats stats = Scenes.Add<Stats>("Target");
        stats.maxHealth = 100f;
        Host.Set(stats, "events", new Stats.Events { onDamageTaken = new UnityEvent(), onNoMoreHealth = new UnityEvent() });
        Host.Step();
        return stats;
    }

    [Fact]
    public void HordeEnemyTakesDamageAndShowsTheNumber()
    {
        Play.Scene("Horde");
        // Enemies appear after the load, so this waits up to 10 s for the first Stats.
        Host.RunUntil(() => Object.FindObjectOfType<Stats>(), 10f);
        Host.Step();
        Stats enemy = Object.FindObjectOfType<Stats>();
        int taken = 0;
        enemy.onDamageTaken.AddListener(() => taken++);
        enemy.onDamage += (amount, direction, position) => { };
        Assert.Equal(100f, enemy.Health);

        enemy.Damage(30f, Vector3.zero, Vector3.zero);
        Transform canvas = enemy.transform.Find("DamageCanvas");
        Assert.Equal(70f, enemy.Health);
        Assert.Equal(1, taken);
        Assert.Equal("30", canvas.GetChild(0).GetComponent<Text>().text);
        // The damage number is still shown at 0.35 s and gone by 0.45 s.
        Host.Run(0.35f);
        Assert.Equal(1, canvas.childCount);
        Host.Run(0.1f);
        Assert.Equal(0, canvas.childCount);

        // Overkill clamps health to 0, and the enemy is destroyed within one step.
        enemy.Damage(500f, Vector3.zero, Vector3.zero);
        Assert.Equal(0f, enemy.Health);
        Host.Step();
        Assert.False(enemy);
    }

    [Fact]
    public void PowerUpsMultiplyDamage()
    {
        Stats target = Target();
        PowerUp.bullet = 2;
        PowerUp.bulletRIP = 1;
        // The expected 80 means the 10 damage was doubled with bullet 2 and bulletRIP 1; Reset
        // runs before the assert so the statics are cleared even on failure.
        target.Damage(10f, Vector3.zero, Vector3.zero);
        PowerUp.Reset();
        Assert.Equal(80f, target.Health);
    }

    [Fact]
    public void DifficultyScalesHealthAndRecalculationKeepsTheFraction()
    {
        // Difficulty 1.5 gives 150 health; 60 damage leaves 90, or 60 %, and recalculating for
        // difficulty 1 keeps 60 % of 100, which is 60.
        Stats target = Target(1.5f, 1f);
        Assert.Equal(150f, target.Health);
        target.Damage(60f, Vector3.zero, Vector3.zero);
        Host.Set(DynamicDifficultyManager.Instance, "difficulty", 1f, "previousDifficulty", 1.5f);
        target.RecalculateDifficulty();
        Assert.Equal(60f, target.Health);
    }

    [Theory]
    [InlineData(true, 1, true)]
    [InlineData(false, 0, true)]
    [InlineData(false, 1, false)]
    public void KillingBlowFiresDeathOnceAndMaySlowTime(bool headShot, int seed, bool slow)
    {
        Stats target = Target();
        target.hShot = target.gameObject.AddComponent<HeadShot>();
        target.hShot.isHeadShot = headShot;
        int died = 0, taken = 0;
        target.onNoMoreHealth.AddListener(() => died++);
        target.onDamageTaken.AddListener(() => taken++);
        // Seeding fixes the slowdown roll: a head shot slows time to 0.3, and a body shot slows
        // with seed 0 but not with seed 1.
        Random.InitState(seed);
        target.Damage(150f, Vector3.zero, Vector3.zero);
        // This hit lands on a dead target, so the death and damage-taken events must each fire
        // only once.
        target.Damage(150f, Vector3.zero, Vector3.zero);
        Assert.Equal(0f, target.Health);
        Assert.Equal(1, died);
        Assert.Equal(1, taken);
        Assert.Equal(slow ? 0.3f : 1f, Time.timeScale);
        // Any slowdown is over within 0.6 s.
        Host.Run(0.6f);
        Assert.Equal(1f, Time.timeScale);
    }
}

/*
 * Collects the Enemy components under this object and points each one at the player's transform,
 * which Locator supplies.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public Enemy[] Enemies = new Enemy[0];

    public void FindEnemies()
    {
        // Replaces the array; call before SetEnemies, which otherwise sees the empty default.
        Enemies = GetComponentsInChildren<Enemy>();
    }

    public void SetEnemies()
    {
        FPSPlayer player = Locator.Get<FPSPlayer>();
        if (!player)
            return;

        foreach (Enemy enemy in Enemies)
        {
            if (enemy)
                enemy.target = player.transform;
        }
    }
}

/*
 * Static counters for two power-up kinds, with a flag that NoPowerUp sets when both are zero.
 */
using UnityEngine;

public static class PowerUp
{
    public static int bullet;
    public static int bulletRIP;

    private static bool noPowerUp;

    public static void NoPowerUp()
    {
        // Recomputed only here; Reset alone does not update the flag.
        noPowerUp = bullet == 0 && bulletRIP == 0;
    }

    public static bool GetNoPowerUp()
    {
        return noPowerUp;
    }

    public static void Reset()
    {
        bullet = 0;
        bulletRIP = 0;
    }

    public static void PlayerDied()
    {
        Reset();
        // Clears the flag after zeroing, where NoPowerUp would have set it.
        noPowerUp = false;
    }
}

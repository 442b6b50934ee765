/*
 * A coroutine wait measured in real time, so it still ends when Time.timeScale is slowed or zero.
 */
using UnityEngine;

public class WaitForRealSeconds : CustomYieldInstruction
{
    private readonly float endTime;

    public WaitForRealSeconds(float seconds)
    {
        endTime = Time.realtimeSinceStartup + seconds;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < endTime; }
    }
}

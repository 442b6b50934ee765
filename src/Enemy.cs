/*
 * Extends BaseEnemy with a state field taking one of five states.
 */
using UnityEngine;

public class Enemy : BaseEnemy
{
    public enum State
    {
        Initial,
        Idle,
        Roam,
        Patrol,
        Follow
    }

    public State state;
}

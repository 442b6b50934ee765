/*
 * Base enemy data: follow and listen distances plus a target transform that EnemyManager assigns.
 */
using UnityEngine;

public class BaseEnemy : MonoBehaviour
{
    [System.Serializable]
    public class Distance
    {
        public float follow;
        public float listen;
    }

    public Distance distance = new Distance();
    public Transform target;
}

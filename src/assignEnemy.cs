/*
 * Points the Enemy on this object at the player taken from the main camera's CameraKick and sets
 * it to Follow. On the first Update it reassigns the target and switches to Follow only if the
 * state is still Initial, Idle, Roam or Patrol; targetspot limits that check to one frame.
 */
using UnityEngine;

public class assignEnemy : MonoBehaviour
{

    public Enemy enemy;
    public Transform player;
    public Transform EnemyGoal;
    public bool targetspot;
    // Use this for initialization
    void Start()
    {
        targetspot = false;
        enemy = gameObject.GetComponent<Enemy>();
        player = Camera.main.transform.GetComponent<CameraKick>().playerObj.transform;
        enemy.target = player;
        enemy.state = Enemy.State.Follow;

    }

    // Update is called once per frame
    void Update()
    {
        if (!targetspot)
        {
            enemy.target = player;
            if (enemy.state == Enemy.State.Initial || enemy.state == Enemy.State.Idle || enemy.state == Enemy.State.Roam || enemy.state == Enemy.State.Patrol)
            {
                enemy.state = Enemy.State.Follow;
            }
            targetspot = true;
        }

    }
}

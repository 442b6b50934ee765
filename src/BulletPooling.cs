/*
 * Creates three fixed-size pools in Start, one each for bullets, bombs and explosion effects, and
 * hands out the first instance that is inactive in the hierarchy. An instance counts as free again
 * once something deactivates it. Callers activate what they get, and the projectile or effect
 * deactivates itself when it is done. Pools never grow: when every instance is active, the getters
 * return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletPooling : MonoBehaviour
{

    [Header("Bullet")]
    [SerializeField]
    private GameObject helicopterBullet;
    [SerializeField]
    private int bulletPoolNumber;
    [Header("Bomb")]
    [SerializeField]
    private GameObject helicopterBomb;
    [SerializeField]
    private int bombPoolNumber;
    [Header("Explosion particle")]
    [SerializeField]
    private GameObject explosionPrefab;
    [SerializeField]
    private int explosionPoolNumber;
    /// <summary>
    /// Each list holds exactly the count set in the Inspector, which the getters reuse as their
    /// loop bound. All three stay null until Start runs, so Start must run before any getter is
    /// called.
    /// </summary>
    private List<GameObject> bulletList;
    private List<GameObject> bombList;
    private List<GameObject> explosionList;
    
    private void Start()
    {

        bulletList = new List<GameObject>();
        for (int i = 0; i < bulletPoolNumber; i++)
        {
            bulletList.Add(Instantiate(helicopterBullet));
        }

        bombList = new List<GameObject>();
        for (int i = 0; i < bombPoolNumber; i++)
        {
            bombList.Add(Instantiate(helicopterBomb));
        }

        explosionList = new List<GameObject>();
        for (int i = 0; i < explosionPoolNumber; i++)
        {
            explosionList.Add(Instantiate(explosionPrefab));
        }
    }

    public GameObject GetBullet()
    {

        for (int i = 0; i < bulletPoolNumber; i++)
        {
            if (!bulletList[i].activeInHierarchy)
            {
                return bulletList[i];
            }
        }

        return null;
    }

    public GameObject GetBomb()
    {

        for (int i = 0; i < bombPoolNumber; i++)
        {
            if (!bombList[i].activeInHierarchy)
            {
                return bombList[i];
            }
        }

        return null;
    }

    public GameObject GetExplosion()
    {

        for (int i = 0; i < explosionPoolNumber; i++)
        {
            if (!explosionList[i].activeInHierarchy)
            {
                return explosionList[i];
            }
        }

        return null;
    }
    
}

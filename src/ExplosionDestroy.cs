/*
 * Deactivates its GameObject secondsToDestroy seconds after the component starts or is enabled,
 * which hands a pooled explosion back to BulletPooling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionDestroy : MonoBehaviour
{
    [SerializeField]
    private float secondsToDestroy;

    private void OnEnable(){
        StartCoroutine("DestroyExplosion");
    }

    private void Start(){
        StartCoroutine("DestroyExplosion");
    }

    private IEnumerator DestroyExplosion(){
        yield return new WaitForSeconds(secondsToDestroy);
        gameObject.SetActive(false);
    }
}

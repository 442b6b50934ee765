/*
 * Pooled projectile, bullet or bomb according to isBomb, that flies along its forward axis once
 * enabled and ends by deactivating itself so BulletPooling can hand it out again. A collision with
 * the player deals direct damage. Any other collision checks the player for area damage and plays
 * a pooled explosion with sound. Trigger contact with an Enemy-tagged object passes that target's
 * full health as damage. The helicopter and player are found by their GameObject names, so both
 * must exist under those names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HelicopterBullet : MonoBehaviour{

    [SerializeField]
    private int damage;

    [SerializeField]
    private float secondsForDestroy;

    [SerializeField]
    private float speed;

    [SerializeField]
    private GameObject explosionPrefab;

    [SerializeField]
    private float radiusForAreaDamage;

    [SerializeField]
    private float areaDamage;

    [SerializeField]
    private bool isBomb;

    private bool startMoving;

    private BulletPooling bulletPooling;
    private GameObject playerObject;

    private HelicopterSoundManager helicopterSoundManager;

    private GameObject helicopterObject;

    private void OnDrawGizmos(){
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, radiusForAreaDamage);
    }

    /// <summary>
    /// Awake runs before the first OnEnable, so the pool reference is set before any hit needs an
    /// explosion.
    /// </summary>
    private void Awake(){
        helicopterObject = GameObject.Find("NPC-Helicopter");
        bulletPooling = helicopterObject.GetComponent<BulletPooling>();
    }

    private void Start(){
        playerObject = GameObject.Find("FPS Player");
        helicopterSoundManager = helicopterObject.GetComponent<HelicopterSoundManager>();
        StartCoroutine("DestroyBullet");
    }

    private void OnEnable(){
        StartCoroutine("DestroyBullet");
        startMoving = true;
        GetComponent<BoxCollider>().enabled = true;
        // Velocity comes from transform.forward at enable time, so the caller must set the
        // rotation before SetActive(true).
        GetComponent<Rigidbody>().velocity = transform.forward * speed;
    }

    private void CheckForAreaDamage(){

        // Compares squared lengths to skip a square root: with radius 4 the limit is 16, so a
        // player 3 m away (9) is hit.
        float sqrVal = Vector3.SqrMagnitude(playerObject.transform.position - transform.position);

        if(sqrVal <= (radiusForAreaDamage * radiusForAreaDamage)){
            FPSPlayer player = playerObject.GetComponent<FPSPlayer>();
            if(player){
                // The cast truncates the float: 7.9 becomes 7.
                player.ApplyDamage((int)areaDamage);
            }
        }
    }

    private void OnCollisionEnter(Collision coll){
        if(coll.gameObject.CompareTag("Player")){

            FPSPlayer player = coll.gameObject.GetComponent<FPSPlayer>();

            if(player){
                player.ApplyDamage(damage);
            }

        }else{

            CheckForAreaDamage();

            HitExplosion();
        }
        // Every collision deactivates the projectile, including a direct player hit, which plays
        // no explosion.
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == "Enemy"){
            Stats hit = other.gameObject.GetComponent<Stats>();
            CharacterDamage characterHit = other.gameObject.GetComponent<CharacterDamage>();
            if(hit){
                // The damage amount passed is the target's own MaxHealth, and hitPoints for
                // CharacterDamage below.
                hit.Damage(hit.MaxHealth, Vector3.zero, Vector3.zero);
            }

            if(characterHit){
                characterHit.ApplyDamage(characterHit.hitPoints, Vector3.zero, Vector3.zero);
            }

            HitExplosion();

            // Disabling the collider keeps the projectile from hitting more enemies. OnEnable turns
            // it back on when the pool reuses it.
            GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void HitExplosion(){

        if(isBomb){
            helicopterSoundManager.PlayHelicopterExplosionSound();
        }else{
            helicopterSoundManager.PlaybulletExplosionSound();
        }

        GameObject explosion = bulletPooling.GetExplosion();

        if(explosion != null){
            // The explosion is activated before it is moved, and ExplosionDestroy starts its timer
            // on enable. With no free explosion, only the sound plays.
            explosion.SetActive(true);
            explosion.transform.position = transform.position;
            explosion.transform.rotation = transform.rotation;
        }
    }

    private IEnumerator DestroyBullet(){
        yield return new WaitForSeconds(secondsForDestroy);
        gameObject.SetActive(false);
    }
}

/*
 * Aims the helicopter turret and fires pooled bullets for the state controller, which decides when
 * to call each method. IsInSight and AimToPlayer both turn the turret toward the player and return
 * true only when the first collider on layerMask along the ray is tagged Player. Shoot fires at a
 * point scattered around the player by a distance-scaled spread, while Shoot2 fires straight along
 * a fixed turret pitch. Start must run first, since these methods use the FlyingObjectAnimations
 * and BulletPooling taken from the same GameObject.
 */
using UnityEngine;

public class FlyingObjectAttack : MonoBehaviour {

    [Header("Hearing trigger values")]

    [Tooltip("Maximum value in m for listening the player and start chasing him")]
    [SerializeField]
    private float listenerRange;

    [Tooltip("Maximum value in m for start attacking the player")]
    [SerializeField]
    private float attackRange;

    [Tooltip("When the player walks towards the helicopter, this distance indicates when the helicopter should start searching him (so the player can't hide below without beign noticed)")]
    [SerializeField]
    private float rangeToSearch;

    [Header("Shooting elements")]

    [Tooltip("Transform from the turret gun game object")]
    [SerializeField]
    private Transform turrenGunTransform;

    [Tooltip("Transform from the empty game object that shows where to instantiate the bullets")]
    [SerializeField]
    private Transform bulletInstantiationTransform;

    [SerializeField]
    private float heightOffset;

    [Tooltip("Layer mask that indicates which layer should be taken into account for the raycasts")]
    [SerializeField]
    private LayerMask layerMask;

    [Tooltip("The minimum rotation value (in degrees) that the turret can rotate while aiming the player")]
    [SerializeField]
    private float minmumTurretRotation;

    [Tooltip("The maximum rotation value (in degrees) that the turret can rotate while aiming the player")]
    [SerializeField]
    private float maximumTurretRotation;

    [Header("Normal attack")]

    [Tooltip("The number of bullets per each time the helicopter shoots towards the player")]
    [SerializeField]
    private float numberOfBulletsPerFire;

    [Tooltip("Time between shoots.")]
    [SerializeField]
    private float fireRate;

    [Tooltip("Time between bullets")]
    [SerializeField]
    private float bulletRate;

    [Tooltip("The inaccuracy degree value that the helicopter can get to fail while shooting directly the player")]
    [SerializeField]
    private float inaccuracyDegree;

    [Tooltip("The transform component from an empty game object that works as an auxiliar for the inaccuracy degrees")]
    [SerializeField]
    private Transform ghostObject;

    [Header("Eight movement attack")]

    [Tooltip("The number of bullets per each time the helicopter shoots towards the player (it should be higher than the normal attack)")]
    [SerializeField]
    private float numberOfBulletsPerFireForEight;

    [Tooltip("Time between shoots.")]
    [SerializeField]
    private float fireRateForEight;

    [Tooltip("Time between bullets (can be lower than normal attack)")]
    [SerializeField]
    private float bulletRateForEight;

    [Tooltip("The angle value (in degrees) to move the turret manually and aim to a certain direction")]
    [SerializeField]
    private float turretAngles;

    /// <summary>
    /// Shared by both raycast methods; each call overwrites it, so it only holds the latest hit.
    /// </summary>
    private RaycastHit hit;
    private FlyingObjectAnimations flyingObjectAnimations;
    private float frontTiltDegrees;
    private BulletPooling bulletPooling;

    [Header("For testing only")]
    private bool startAiming;
    private bool startShooting;

    private void Start(){
        flyingObjectAnimations = GetComponent<FlyingObjectAnimations>();
        bulletPooling = GetComponent<BulletPooling>();
    }

    private void OnDrawGizmos(){
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, listenerRange);

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }

    public bool IsInSight(Vector3 playerPosition){

        Vector3 targetDirection = playerPosition - turrenGunTransform.position;
        // newDirection is measured from the turret's forward before LookAt snaps it, so the ray
        // turns at most 10·deltaTime radians from the previous aim; at 60 fps that is about 0.17
        // rad, roughly 9.5 degrees, per frame.
        Vector3 newDirection = Vector3.RotateTowards(turrenGunTransform.forward, targetDirection, 10.0f * Time.deltaTime, 0.5f);
        turrenGunTransform.LookAt(playerPosition);

        Debug.DrawRay(turrenGunTransform.transform.position, newDirection * listenerRange, Color.red);

        // The hit must be the Player collider itself; any other layerMask collider in between, or
        // nothing within listenerRange, gives false.
        if(Physics.Raycast(turrenGunTransform.transform.position, newDirection, out hit, listenerRange, layerMask)){
            if(hit.collider.CompareTag("Player")){
                return true;
            }else{
                return false;
            }
        }else{
            return false;
        }
       
    }

    public bool AimToPlayer(Vector3 playerPosition){

        // Pitch comes from a right triangle: opposite is the helicopter's height above the
        // player's point plus heightOffset, and adjacent is the full 3D distance rather than the
        // horizontal one. Example: 20 m above and 40 m away, with zero offset, gives atan(0.5) ≈
        // 0.464 rad ≈ 26.6 degrees.
        float opposite = transform.position.y - (playerPosition.y + heightOffset);
        float adjacent = Vector3.Distance(transform.position, playerPosition);
        float result = Mathf.Atan(opposite / adjacent);
        float resultDegrees = 180.00f * result / Mathf.PI;



        frontTiltDegrees = flyingObjectAnimations.GetFrontTiltDegrees();

        // The body's forward tilt is subtracted so the turret's local pitch still points at the
        // player; with 10 degrees of tilt, the example becomes about 16.6 degrees before it is
        // clamped to the min/max range.
        float finalDegrees = resultDegrees - frontTiltDegrees;

        finalDegrees = Mathf.Clamp(finalDegrees, minmumTurretRotation, maximumTurretRotation);

        turrenGunTransform.localEulerAngles = new Vector3(finalDegrees, turrenGunTransform.localEulerAngles.y, turrenGunTransform.localEulerAngles.z);
        Vector3 targetDirection = playerPosition - turrenGunTransform.position;

        Debug.DrawRay(turrenGunTransform.position, targetDirection * attackRange, Color.magenta);

        // The ray follows the straight line to the player, not the turret's clamped forward, so
        // clamping changes how the turret looks but not this result.
        if(Physics.Raycast(turrenGunTransform.position, targetDirection, out hit, attackRange, layerMask)){
            Debug.Log("RAYCAST TAG: " + hit.collider.tag);
            if(hit.collider.CompareTag("Player")){
                return true;
            }else{
                return false;
            }
        }else{
            return false;
        }
        
    }

    public void Shoot(Vector3 playerPosition){

        Vector3 targetDirection = playerPosition - bulletInstantiationTransform.position;

        float distancePlayerHelicopter = Vector3.Distance(playerPosition, transform.position);
        float inaccuracyDegreeToRad = inaccuracyDegree * Mathf.PI / 180.00f;
        // The spread is the sideways miss at the player's distance for inaccuracyDegree: at 30 m
        // and 5 degrees, 30·tan(0.0873) ≈ 2.6 m.
        float tangentValue = distancePlayerHelicopter * Mathf.Tan(inaccuracyDegreeToRad);


        Vector3 ghostObjectPosition = playerPosition;

        // Integer Random.Range excludes its maximum, so each axis is −1, 0 or 1 times the spread.
        // That gives one of nine world-space points on a grid around the player, the centre
        // included; Z is never offset.
        Vector3 randomVector = (new Vector3(tangentValue * Random.Range(-1, 2), tangentValue * Random.Range(-1, 2), 0));

        ghostObjectPosition = ghostObjectPosition + randomVector;
        ghostObject.position = ghostObjectPosition;
        ghostObject.LookAt(transform);


        // Aiming the spawn transform at the ghost object is what sets the bullet's heading,
        // because its rotation is copied below.
        bulletInstantiationTransform.LookAt(ghostObject);

        Vector3 targetDirection2 = ghostObjectPosition - bulletInstantiationTransform.position;

        Debug.DrawRay(bulletInstantiationTransform.position, targetDirection2 * attackRange, Color.yellow);

        GameObject bullet = bulletPooling.GetBullet();

        if(bullet != null){
            // Position and rotation are set before SetActive(true) because HelicopterBullet's
            // OnEnable takes its velocity from transform.forward at that moment. When the pool is
            // empty, the shot is skipped.
            bullet.transform.position = bulletInstantiationTransform.position;
            bullet.transform.rotation = bulletInstantiationTransform.rotation;
            bullet.SetActive(true);
        }
    }

    public void Shoot2(){

        // Fires with no aim at the player: the turret pitch is forced to turretAngles, and the
        // bullet takes the spawn transform's current rotation.
        turrenGunTransform.localEulerAngles = new Vector3(turretAngles, turrenGunTransform.localEulerAngles.y, turrenGunTransform.localEulerAngles.z);

        Debug.DrawRay(bulletInstantiationTransform.position, bulletInstantiationTransform.forward * attackRange, Color.yellow);


        GameObject bullet = bulletPooling.GetBullet();

        if(bullet != null){
            bullet.transform.position = bulletInstantiationTransform.position;
            bullet.transform.rotation = bulletInstantiationTransform.rotation;
            bullet.SetActive(true);
        }
    }

    #region GETTERS

    /// <summary>
    /// The controller copies the three ranges once in its Start, so later changes have no effect
    /// there; the count and rate getters are read on every burst.
    /// </summary>
    public float GetListenerRange(){
        return listenerRange;
    }

    public float GetAttackRange(){
        return attackRange;
    }

    public float GetNumberOfBulletsPerFire(){
        return numberOfBulletsPerFire;
    }

    public float GetRangeToSearch(){
        return rangeToSearch;
    }

    public float GetFireRate(){
        return fireRate;
    }

    public float GetBulletRate(){
        return bulletRate;
    }

    public float GetNumberOfBulletsPerFireEight(){
        return numberOfBulletsPerFireForEight;
    }

    public float GetFireRateForEight(){
        return fireRateForEight;
    }

    public float GetBulletRateForEight(){
        return bulletRateForEight;
    }

    #endregion
}

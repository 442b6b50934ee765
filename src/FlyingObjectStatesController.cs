/*
 * Runs the helicopter's behaviour as a state machine that does nothing until SetStartState(true).
 * Each Update, AIStates picks FLIGHT, CHASE, ATTACK or SEARCH from the 3D and horizontal distances
 * to the player and from FlyingObjectAttack's sight checks. Controller then runs each state's
 * entry actions once and drives FlyingMovementController. Named coroutines handle timing: shooting
 * bursts, the pause before chasing again, the search delay and timeout, and attack-type switching.
 * While attackType is not 0, AIStates changes nothing, which keeps ATTACK. DestroyVehicle arrives
 * by message from FlyingObjectDamaged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingObjectStatesController : MonoBehaviour{

    private enum ControllerStates{
        FLIGHT,
        CHASE, 
        ATTACK,
        SEARCH,
        EXPLODE
    }

    [SerializeField]
    private CubePickupManager cubeManager;

    [Tooltip("The normal amount of cubes is multiplied by this number")]
    [SerializeField]
    private int numberOfCubes;

    [Tooltip("Seconds to wait for starting chasing the player again after the attack state")]
    [SerializeField]
    private float secondsToWaitForChase;
    [Tooltip("Seconds to wait for starting searching the player once it was lost")]
    [SerializeField]
    private float secondsToWaitForSearching;
    [Tooltip("Seconds to wait for stoping the searching mode and start flying normally again")]
    [SerializeField]
    private float secondsToStopSearching;
    [Tooltip("Seconds to wait for changing between attack types")]
    [SerializeField]
    private float secondsToChangeAttack;
    /// <summary>
    /// Copied once from FlyingObjectAttack in Start.
    /// </summary>
    private float listenerRange;
    private float attackRange;
    private float rangeToSearch;

    private int attackType;

    /// <summary>
    /// Latch: true means a lost aim in attack range may start WaitToSearch.
    /// </summary>
    private bool waitToSearch = true;
    /// <summary>
    /// Each startXState flag is set back to true by every other state's case and cleared by its own
    /// entry, so entry actions run once per visit; only the flight flag starts true.
    /// </summary>
    private bool startFlightState = true;
    private bool startStates;
    private bool fromAttackToChase;
    private bool waitToChaseAgain;
    private bool isSearching;
    private bool startSearchState;
    private bool startAttackState;
    private bool startChaseState;
    private bool attackChanged;
    /// <summary>
    /// Gate for StartShooting. A normal burst sets it back to true after fireRate; after an
    /// eight-movement burst it stays false until the attack type returns to 0 or a non-attack state
    /// is entered.
    /// </summary>
    public bool canShoot = true;
    public bool isShooting;
    private Transform player;
    private RaycastHit hit;

    [Tooltip("The current state that the helicopter is")]
    [SerializeField]
    private ControllerStates controllerStates;

    private FlyingObjectAttack flyingObjectAttack;
    private FlyingMovementController flyingMovementController;
    private FlyingObjectDamaged flyingObjectDamaged;

    private void Start(){
        flyingMovementController = GetComponent<FlyingMovementController>();
        player = flyingMovementController.GetPlayer();
        flyingObjectAttack = GetComponent<FlyingObjectAttack>();
        listenerRange = flyingObjectAttack.GetListenerRange();
        attackRange = flyingObjectAttack.GetAttackRange();
        rangeToSearch = flyingObjectAttack.GetRangeToSearch();
        flyingObjectDamaged = GetComponent<FlyingObjectDamaged>();
    }

    private void Update(){
        if(startStates){
            AIStates();
            Controller();
        }
    }

    private void AIStates(){
        // distance is full 3D; horizontalDistance drops Y, so it measures how close the player is
        // to being directly below.
        float distance = Vector3.Distance(transform.position, player.position);

        Vector3 currentPosition = new Vector3(transform.position.x, 0, transform.position.z);
        Vector3 playerPosition = new Vector3(player.position.x, 0, player.position.z);

        float horizontalDistance = Vector3.Distance(currentPosition, playerPosition);

        // Example with listenerRange 50, attackRange 30 and rangeToSearch 5: a player 40 m away
        // takes this branch. At 20 m with 10 m horizontal, the player takes the attack branch; at
        // 20 m with 3 m horizontal, the search branch. Horizontal distance can never exceed the 3D
        // one.
        if(distance <= listenerRange && distance > attackRange && attackType == 0){

            // During a search this branch leaves the state as it is, so SEARCH holds until
            // StopSearching clears the flag.
            if(isSearching){
                return;
            }
            // Right after an ATTACK entry both flags are set, so the state is held until
            // WaitToChase clears them after secondsToWaitForChase.
            if(fromAttackToChase && waitToChaseAgain){
                StartCoroutine("WaitToChase");
            }else{
                if(flyingObjectAttack.IsInSight(player.position)){               
                    controllerStates = ControllerStates.CHASE;
                }else{
                    controllerStates = ControllerStates.FLIGHT;
                }
            }

        }else if(distance <= attackRange && horizontalDistance > rangeToSearch && attackType == 0){

            if(flyingObjectAttack.AimToPlayer(player.position)){
                if(!waitToSearch){
                    // Aim regained: a pending search is cancelled and the borrowed waypoints are
                    // returned before going back to ATTACK.
                    StopCoroutine("WaitToSearch");
                    ReturnWaypointsToParent();
                    waitToSearch = true;
                }
                controllerStates = ControllerStates.ATTACK;
            }else{
                // waitToSearch acts as a latch so only one WaitToSearch starts per lost sight. The
                // ATTACK entry, or the aim found again, re-arms it.
                if(waitToSearch){
                    waitToSearch = false;
                    StartCoroutine("WaitToSearch");
                }
            }

        }else if(horizontalDistance <= rangeToSearch && attackType == 0){

            // With the player nearly below, FLIGHT is set once and the latch is cleared. The state
            // then stays until the attack branch regains aim and re-arms the latch, or ATTACK
            // does.
            if(waitToSearch){
                waitToSearch = false;
                controllerStates = ControllerStates.FLIGHT;
            }

        }else if(attackType == 0) {
            controllerStates = ControllerStates.FLIGHT;
        }
    }

    private void Controller(){
        switch(controllerStates){
            case ControllerStates.FLIGHT:

                startSearchState = true;
                startAttackState = true;
                startChaseState = true;
                isShooting = false;

                if(startFlightState){
                    StopCoroutine("StartShooting");
                    canShoot = true;
                    startFlightState = false;

                    StopCoroutine("WaitToChangeAttack");

                    flyingMovementController.StartFlightState();
                }

            break;

            case ControllerStates.CHASE:

                startFlightState = true;
                startSearchState = true;
                startAttackState = true;
                isShooting = false;

                if(startChaseState){
                    StopCoroutine("StartShooting");
                    canShoot = true;
                    startChaseState = false;

                    StopCoroutine("WaitToChangeAttack");

                    flyingMovementController.StartChaseState();
                }

            break;

            case ControllerStates.ATTACK:

                startFlightState = true;
                startSearchState = true;
                startChaseState = true;

                if(startAttackState){
                    //Attack behaviour
                    StopCoroutine("WaitToSearch");
                    StopCoroutine("StopSearching");

                    ReturnWaypointsToParent();

                    fromAttackToChase = true;
                    waitToChaseAgain = true;
                    waitToSearch = true;
                    startAttackState = false;

                    AttackController();
                    // attackType is reset to 0 after AttackController, so every ATTACK entry
                    // starts with the normal attack. The eight movement comes only from the
                    // WaitToChangeAttack toggle that AttackController has just started.
                    attackType = 0;
                    
                    flyingMovementController.StartAttackState(attackType);
                }

                if(canShoot){
                    canShoot = false;
                    StartCoroutine("StartShooting");
                }

                // attackChanged is raised by WaitToChangeAttack, and the new type is passed on to
                // the movement controller.
                if(attackChanged){
                    attackChanged = false;
                    waitToSearch = true;
                    flyingMovementController.StartAttackState(attackType);
                }
            break;

            case ControllerStates.SEARCH:
                startFlightState = true;
                startAttackState = true;
                startChaseState = true;
                isShooting = false;

                if(startSearchState){
                    StopCoroutine("StartShooting");
                    canShoot = true;
                    startSearchState = false;

                    StopCoroutine("WaitToChangeAttack");

                    flyingMovementController.StartSearchState();
                }
                
            break;

            case ControllerStates.EXPLODE:

            break;
        }
    }

    private void AttackController(){
        // Integer Random.Range excludes the maximum, so this gives 0 or 1.
        attackType = Random.Range(0, 2); // 0 is for normal attack, 1 is for eight moving attack
        StartCoroutine("WaitToChangeAttack");
    }

    private void DestroyVehicle(){
        ABTest_HordeModeManager hordeModeManager = FindObjectOfType<ABTest_HordeModeManager>();
        // The horde counter is decremented only while startStates is still true. startStates is
        // cleared next, so a repeated call does not count the same vehicle twice.
        if(hordeModeManager && startStates){
            hordeModeManager.otherEnemyCounter -= 1;
        }
        startStates = false;
        flyingMovementController.StopEverything();
        Material material = flyingObjectDamaged.GetVehicleMaterial();

        // One SpawnBlocks call per unit of numberOfCubes, all at this position with the vehicle's
        // material; a value of 0 spawns nothing.
        for(int i = 0; i < numberOfCubes; i++){
            cubeManager.SpawnBlocks(transform.position, material);
        }
        Destroy(gameObject);
    }

    public void SetStartState(bool state){
        startStates = state;
    }

    private IEnumerator WaitToChase(){
        yield return new WaitForSeconds(secondsToWaitForChase);
        fromAttackToChase = false;
        waitToChaseAgain = false;
    }

    private IEnumerator WaitToSearch(){
        // The waypoints are taken over at once, but the switch to SEARCH waits
        // secondsToWaitForSearching, so regaining aim in that window can cancel it.
        flyingMovementController.SetParentToSearchingWaypoints();
        yield return new WaitForSeconds(secondsToWaitForSearching);
        isSearching = true;
        controllerStates = ControllerStates.SEARCH;
        isShooting = false;
        canShoot = true;
        StopCoroutine("StartShooting");
        StartCoroutine("StopSearching");
    }

    private IEnumerator WaitToChangeAttack(){

        // Loops until stopped by name on FLIGHT, CHASE or SEARCH entry, toggling the attack type
        // every secondsToChangeAttack seconds. Going back to 0 also sets canShoot, which the
        // eight-movement burst leaves false.
        while(true){
            yield return new WaitForSeconds(secondsToChangeAttack);
            attackChanged = true;
            if(attackType == 0){
                attackType = 1;
            }else if(attackType == 1){
                canShoot = true;
                attackType = 0;
            }
        }
        
    }

    private IEnumerator StopSearching(){
        yield return new WaitForSeconds(secondsToStopSearching);
        isSearching = false;
        ReturnWaypointsToParent();
    }

    private IEnumerator StartShooting(){

        // Example: 5 bullets per fire, bulletRate 0.1 and fireRate 1 fire at 0, 0.1, 0.2, 0.3 and
        // 0.4 s, and canShoot returns at 1.5 s. The count is a float, so 3.5 gives four shots.
        int counter = 0;

        if(attackType == 0){
            while(counter < flyingObjectAttack.GetNumberOfBulletsPerFire()){
                // The player's position is read again for each shot, so a burst follows a moving
                // player.
                flyingObjectAttack.Shoot(player.position);
                yield return new WaitForSeconds(flyingObjectAttack.GetBulletRate());
                counter++;
            }

            yield return new WaitForSeconds(flyingObjectAttack.GetFireRate());
            canShoot = true;
        }else if(attackType == 1){
            

            while(counter < flyingObjectAttack.GetNumberOfBulletsPerFireEight()){
                flyingObjectAttack.Shoot2();
                yield return new WaitForSeconds(flyingObjectAttack.GetBulletRateForEight());
                counter++;
            }
            
            yield return new WaitForSeconds(flyingObjectAttack.GetFireRateForEight());
            flyingMovementController.SetCanShoot(true);
        }
       

    }

    private void ReturnWaypointsToParent(){
        flyingMovementController.SetSearchingWaypointsToOriginalParent();
    }
}

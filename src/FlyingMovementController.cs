/*
 * Moves a flying enemy (a helicopter, by its log messages) in one of several modes, switched
 * through the public Start...State methods. Update acts on the current mode each frame: looping
 * through fixed waypoints in flight, through the searching holder's children in search, moving
 * horizontally toward the player in chase, turning to face the player in attack, or flying a
 * figure-eight around the point where the eight attack began. The FlyingObjectStatesController on
 * the same object is told its start state in Start and has its canShoot raised at the eight's
 * middle crossings. Searching waypoints can be detached and later restored to their saved local
 * placement.
 */
using UnityEngine;

public class FlyingMovementController : MonoBehaviour{

    private enum MovementModes{
        NONE,
        FLIGHT,
        CHASE,
        ATTACK,
        EIGHT,
        SEARCH
    }

    [Tooltip("Flying speed in m/s")]
    [SerializeField]
    private float speed;

    [Tooltip("Turning speed in degrees per second")]
    [SerializeField]
    private float turnSpeed;

    [Tooltip("Points flown through in a loop while no player is around")]
    [SerializeField]
    private Transform[] waypoints;

    [Tooltip("The chase stops at this horizontal distance (m) from the player; keep it below the attack range")]
    [SerializeField]
    private float minimumChaseDistance;

    [Tooltip("Half the width (m) of the eight movement attack")]
    [SerializeField]
    private float eightSize;

    [Tooltip("Radians per second along the eight; it passes the middle every PI / eightSpeed seconds")]
    [SerializeField]
    private float eightSpeed;

    [Tooltip("Holder whose children are flown through while searching; it is left where the player was lost")]
    [SerializeField]
    private Transform searchingWaypoints;

    /// <summary>
    /// Defaults to NONE, so nothing moves until a Start...State call.
    /// </summary>
    private MovementModes mode;
    private Transform player;
    private FlyingObjectStatesController statesController;
    private Vector3[] waypointPositions;
    /// <summary>
    /// Set only by StartRoute, which both route modes call before switching, so FollowRoute always
    /// has a route.
    /// </summary>
    private Vector3[] route;
    private int routeIndex;
    /// <summary>
    /// Frame of the figure-eight, captured when the eight attack starts so the path does not turn
    /// with the helicopter.
    /// </summary>
    private Vector3 eightCenter;
    private Vector3 eightRight;
    private Vector3 eightForward;
    private float eightTime;
    private float previousSine;
    /// <summary>
    /// Latch: the first middle crossing of the eight clears it, and only SetCanShoot sets it again.
    /// </summary>
    private bool canShoot = true;
    /// <summary>
    /// Original local placement of the searching holder, taken in Awake before any detach so it can
    /// be put back exactly.
    /// </summary>
    private Transform searchingOriginalParent;
    private Vector3 searchingOriginalPosition;
    private Quaternion searchingOriginalRotation;

    private void Awake(){
        searchingOriginalParent = searchingWaypoints.parent;
        searchingOriginalPosition = searchingWaypoints.localPosition;
        searchingOriginalRotation = searchingWaypoints.localRotation;
    }

    private void Start(){
        player = GetPlayer();
        // Positions are kept from Start so waypoints placed under the helicopter do not move with it.
        waypointPositions = new Vector3[waypoints.Length];
        for(int i = 0; i < waypoints.Length; i++){
            waypointPositions[i] = waypoints[i].position;
        }
        statesController = GetComponent<FlyingObjectStatesController>();
        statesController.SetStartState(true);
    }

    private void Update(){
        switch(mode){
            case MovementModes.FLIGHT:
            case MovementModes.SEARCH:
                FollowRoute();
            break;

            case MovementModes.CHASE:
                // The target keeps the current height, so the chase is horizontal only and the
                // distance check measures the horizontal gap.
                Vector3 target = new Vector3(player.position.x, transform.position.y, player.position.z);
                if(Vector3.Distance(transform.position, target) > minimumChaseDistance){
                    // Steps at most speed × deltaTime, e.g. 10 m/s at 0.02 s moves 0.2 m; inside
                    // minimumChaseDistance it only turns.
                    transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
                }
                FaceTowards(player.position);
            break;

            case MovementModes.ATTACK:
                // Hovers in place; only the heading changes.
                FaceTowards(player.position);
            break;

            case MovementModes.EIGHT:
                FlyEight();
            break;
        }
    }

    private void FollowRoute(){
        // An empty route, from no waypoints or no searching children, leaves the helicopter still.
        if(route.Length == 0){
            return;
        }
        Vector3 target = route[routeIndex];
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        FaceTowards(target);
        // Within 1 m counts as reached; the index wraps, so three points are visited 0, 1, 2, 0.
        if(Vector3.Distance(transform.position, target) < 1f){
            routeIndex = (routeIndex + 1) % route.Length;
        }
    }

    private void FlyEight(){
        eightTime += eightSpeed * Time.deltaTime;
        float sine = Mathf.Sin(eightTime);
        // Sideways offset is size × sin t and forward offset size × sin t × cos t, which is half
        // the size × sin 2t, tracing an eight 2 × eightSize wide; with size 10, t = PI/4 gives
        // about 7.07 m right and 5 m forward.
        transform.position = eightCenter + eightRight * eightSize * sine + eightForward * eightSize * sine * Mathf.Cos(eightTime);
        FaceTowards(player.position);

        // The sine changes sign each time the path crosses its middle, where an eight burst starts.
        if(previousSine * sine < 0 && canShoot){
            canShoot = false;
            statesController.canShoot = true;
        }
        previousSine = sine;
    }

    private void FaceTowards(Vector3 point){
        Vector3 direction = point - transform.position;
        // Flattened to yaw only, so the helicopter never pitches toward a point.
        direction.y = 0;
        // Skips directions shorter than 1 cm horizontally, where LookRotation has no defined
        // heading.
        if(direction.sqrMagnitude > 0.0001f){
            // Turns at most turnSpeed × deltaTime degrees per frame, e.g. 90 degrees per second at
            // 0.02 s gives 1.8 degrees.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), turnSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Starts at the point nearest the current position rather than at index 0, so a mode switch
    /// does not send the helicopter back across the route.
    /// </summary>
    private void StartRoute(Vector3[] points){
        route = points;
        routeIndex = 0;
        for(int i = 1; i < route.Length; i++){
            if(Vector3.Distance(transform.position, route[i]) < Vector3.Distance(transform.position, route[routeIndex])){
                routeIndex = i;
            }
        }
    }

    public Transform GetPlayer(){
        // Looked up through Locator, which caches the player it finds.
        return Locator.Get<FPSPlayer>().transform;
    }

    public void StartFlightState(){
        Debug.Log("Helicopter state: FLIGHT");
        // Resumes the fixed loop from its nearest waypoint.
        StartRoute(waypointPositions);
        mode = MovementModes.FLIGHT;
    }

    public void StartChaseState(){
        Debug.Log("Helicopter state: CHASE");
        mode = MovementModes.CHASE;
    }

    /// <summary>
    /// attackType 1 selects the figure-eight around the current position; any other value hovers
    /// and turns to face the player.
    /// </summary>
    public void StartAttackState(int attackType){
        Debug.Log("Helicopter state: ATTACK " + attackType);
        if(attackType == 1){
            eightCenter = transform.position;
            eightRight = transform.right;
            eightForward = transform.forward;
            eightTime = 0;
            previousSine = 0;
            mode = MovementModes.EIGHT;
        }else{
            mode = MovementModes.ATTACK;
        }
    }

    public void StartSearchState(){
        Debug.Log("Helicopter state: SEARCH");
        // Uses the children's positions at call time, so where the holder sits then, such as left
        // behind after a detach, decides the search area.
        Vector3[] points = new Vector3[searchingWaypoints.childCount];
        for(int i = 0; i < points.Length; i++){
            points[i] = searchingWaypoints.GetChild(i).position;
        }
        StartRoute(points);
        mode = MovementModes.SEARCH;
    }

    public void StopEverything(){
        // Update then does nothing until another Start...State call.
        mode = MovementModes.NONE;
    }

    public void SetParentToSearchingWaypoints(){
        // Detaches the holder, keeping its world position, so the searching points stop following
        // the helicopter.
        searchingWaypoints.SetParent(null);
    }

    public void SetSearchingWaypointsToOriginalParent(){
        // SetParent keeps world position, so the saved local placement is reapplied afterwards to
        // put the holder back where it started.
        searchingWaypoints.SetParent(searchingOriginalParent);
        searchingWaypoints.localPosition = searchingOriginalPosition;
        searchingWaypoints.localRotation = searchingOriginalRotation;
    }

    public void SetCanShoot(bool state){
        canShoot = state;
    }
}

/*
 * Moves a platform module along x each frame at the manager's velocity until it passes the action
 * pivot, then puts it back at the origin pivot so it starts over.
 */
using UnityEngine;

public class PlatformModuleController : MonoBehaviour
{
    Transform _transform;
    [SerializeField, ReadOnly]
    float velocity = 1f;


    // Use this for initialization
    void Awake ()
    {
        _transform = this.gameObject.GetComponent<Transform>();
    }

    void Start()
    {
        // Read in Start rather than Awake, so the manager's Awake has already set the static
        // instance.
        velocity = PlatformGeneratorManager.instance.velocity;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (_transform.position.x < PlatformGeneratorManager.instance.actionPivot.position.x)
        {
            // Moves velocity units each frame along the module's local x axis.
            _transform.Translate(new Vector3(velocity, 0, 0));
        }
        else
        {
            // Only x is reset; y and z are kept.
            Vector3 newPosition = new Vector3(PlatformGeneratorManager.instance.originPivot.position.x, 
                                                _transform.position.y, 
                                                _transform.position.z);

            _transform.position = newPosition;
        }
    }
}

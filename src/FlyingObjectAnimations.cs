/*
 * Tilts the body forward in proportion to the object's measured speed, easing the angle at a fixed
 * rate toward a capped target each frame; GetFrontTiltDegrees reads the current tilt.
 */
using UnityEngine;

public class FlyingObjectAnimations : MonoBehaviour{

    [Tooltip("The helicopter body that tilts forward with speed (the turret gun should be under it)")]
    [SerializeField]
    private Transform body;

    [Tooltip("Degrees of forward tilt per m/s of speed")]
    [SerializeField]
    private float tiltPerSpeed;

    [Tooltip("Maximum forward tilt in degrees")]
    [SerializeField]
    private float maxTilt;

    [Tooltip("Degrees per second the tilt changes by")]
    [SerializeField]
    private float tiltSpeed;

    private float frontTiltDegrees;
    private Vector3 lastPosition;

    private void Start(){
        lastPosition = transform.position;
    }

    private void Update(){
        // Skips the measurement on a zero-length frame, such as while paused, to avoid dividing by
        // zero.
        if(Time.deltaTime > 0){
            // Speed comes from the frame's displacement: 0.2 m in 0.02 s gives 10 m/s.
            float speed = Vector3.Distance(transform.position, lastPosition) / Time.deltaTime;
            // The target is speed × tiltPerSpeed capped at maxTilt; 10 m/s × 2 gives 20 degrees,
            // cut to 15 with a cap of 15.
            frontTiltDegrees = Mathf.MoveTowards(frontTiltDegrees, Mathf.Clamp(speed * tiltPerSpeed, 0, maxTilt), tiltSpeed * Time.deltaTime);
        }
        lastPosition = transform.position;

        if(body){
            // Only the x angle is written, keeping the body's own yaw and roll.
            body.localEulerAngles = new Vector3(frontTiltDegrees, body.localEulerAngles.y, body.localEulerAngles.z);
        }
    }

    public float GetFrontTiltDegrees(){
        return frontTiltDegrees;
    }
}

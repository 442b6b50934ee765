/*
 * Base for Animator-driven characters. Each FixedUpdate it compares the base layer's current state
 * with the last one seen. When the state changes, it runs the leave and enter callbacks that
 * subclasses register by state hash, then runs the current state's update callback. It also eases
 * MotionType and the look-at IK weight toward 1 while targetEnemy is set and toward 0 otherwise.
 * Orientation either holds the current facing or turns toward the enemy on the horizontal plane.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(CapsuleCollider))]
public class BaseCharacterController : MonoBehaviour
{
    protected Animator animController;

    /// <summary>
    /// Its default hash of 0 normally differs from the first real state, so the first FixedUpdate
    /// fires the enter callback for the starting state.
    /// </summary>
    protected AnimatorStateInfo currentBaseState;
    protected float timeSpentInIdle = 0;

    protected GameObject targetEnemy = null;
    protected Vector3 desiredOrientation;
    protected float IKWeight = 0.0f;
    protected float MotionType;

    protected static int idleStateHash = Animator.StringToHash("Base Layer.Idle");
    protected static int restlessStateHash = Animator.StringToHash("Base Layer.Idle_Restless");
    protected static int stopStateHash = Animator.StringToHash("Base Layer.Stop");
    protected static int locoStateHash = Animator.StringToHash("Base Layer.Locomotion");
    protected static int changeDirRunStateHash = Animator.StringToHash("ChangeDir.Running");
    protected static int changeDirIdleStateHash = Animator.StringToHash("ChangeDir.Idle");
    protected static int punchStateHash = Animator.StringToHash("Combat.Punch");
    protected static int kickStateHash = Animator.StringToHash("Combat.Kick");
    protected static int damageStateHash = Animator.StringToHash("Damage.Reactions");

    /// <summary>
    /// Keys are full-path hashes like those above. Enter receives the previous state, Leave
    /// receives the next state, and Update receives the step time.
    /// </summary>
    protected Dictionary<int, System.Action<AnimatorStateInfo>> EnterState = new Dictionary<int, System.Action<AnimatorStateInfo>>();
    protected Dictionary<int, System.Action<float>> UpdateState = new Dictionary<int, System.Action<float>>();
    protected Dictionary<int, System.Action<AnimatorStateInfo>> LeaveState = new Dictionary<int, System.Action<AnimatorStateInfo>>();

    protected virtual void Start()
    {
        animController = GetComponent<Animator>();
    }

    protected virtual void FixedUpdate()
    {
        var lastState = currentBaseState;
        var nextState = animController.GetCurrentAnimatorStateInfo(0);

        if (nextState.fullPathHash != currentBaseState.fullPathHash)
        {
            currentBaseState = nextState;

            // Leave for the old state always runs before Enter for the new one. A state with no
            // registered callback is skipped silently.
            if(LeaveState.ContainsKey(lastState.fullPathHash))
            {
                LeaveState[lastState.fullPathHash](nextState);
            }
            if(EnterState.ContainsKey(nextState.fullPathHash))
            {
                EnterState[nextState.fullPathHash](lastState);
            }
        }

        if(UpdateState.ContainsKey(currentBaseState.fullPathHash))
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
            UpdateState[currentBaseState.fullPathHash](Time.deltaTime);
        }

        //make sure we're still fully blended into the far state
        MotionType = Mathf.Lerp(MotionType, targetEnemy ? 1f : 0f, Time.deltaTime * 2f);
        // With a 0.02 s fixed step, each step closes 4% of the remaining gap, so MotionType is
        // about 87% of the way to its target after one second.
        animController.SetFloat("MotionType", MotionType);


    }

    /// <summary>
    /// Chooses attack facing when targetEnemy is set and casual facing otherwise.
    /// </summary>
    protected void UpdateOreintation()
    {
        if (targetEnemy)
        {
            UpdateOrientationAttack();
        }
        else
        {
            UpdateOrientationCasual();
        }
    }

    protected virtual void UpdateOrientationCasual()
    {
        //by default, stay as is
        desiredOrientation = transform.forward;
    }


    protected virtual void UpdateOrientationAttack()
    {
        // Y is zeroed before normalizing so the character only yaws and never tilts toward an
        // enemy above or below.
        desiredOrientation = targetEnemy.transform.position - transform.position;
        desiredOrientation.y = 0;
        desiredOrientation.Normalize();

        //a more robust way to go about it, dodges any floating point errors or division by zero
        transform.forward = Vector3.Lerp(transform.forward, desiredOrientation, Time.deltaTime*Mathf.PI*2);
    }

    void OnAnimatorIK(int lyr)
    {
        float currentTargetWeight = 0.0f;
        if (targetEnemy)
        {
            // The look target is offset 1.7 units up from the enemy's transform position.
            animController.SetLookAtPosition(targetEnemy.transform.position + new Vector3(0.0f, 1.7f, 0.0f));
            currentTargetWeight = 1.0f;
        }

        // Unlike FixedUpdate, this runs during the animator's IK pass, where Time.deltaTime is the
        // frame time. The weight fades back to 0 gradually after the target is cleared.
        IKWeight = Mathf.Lerp(IKWeight, currentTargetWeight, Time.deltaTime * 2.0f);
        animController.SetLookAtWeight(IKWeight);
    }
}

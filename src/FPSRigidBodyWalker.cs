/*
 * Only carries a crouched flag, with no movement logic.
 */
using UnityEngine;

public class FPSRigidBodyWalker : MonoBehaviour
{
    public bool crouched;
}

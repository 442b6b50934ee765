/*
 * Only holds a reference to a player game object, with no behaviour.
 */
using UnityEngine;

public class CameraKick : MonoBehaviour
{
    public GameObject playerObj;
}

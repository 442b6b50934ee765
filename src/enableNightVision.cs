/*
 * Only carries a nightVision flag, with no behaviour.
 */
using UnityEngine;

public class enableNightVision : MonoBehaviour
{
    public bool nightVision;
}

/*
 * Only holds an inspector-set array of game objects, with no behaviour.
 */
using UnityEngine;

public class AIPlayer : MonoBehaviour
{
    public GameObject[] detectionArray;
}

/*
 * Only carries a broken flag for other scripts to read or set.
 */
using UnityEngine;

public class BreakableObjectNew : MonoBehaviour
{
    public bool broken;
}

/*
 * Only carries an isHeadShot flag for other scripts to read.
 */
using UnityEngine;

public class HeadShot : MonoBehaviour
{
    public bool isHeadShot;
}

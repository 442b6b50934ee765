/*
 * Only carries a bulletsPerClip count, with no behaviour.
 */
using UnityEngine;

public class WeaponBehavior : MonoBehaviour
{
    public int bulletsPerClip;
}

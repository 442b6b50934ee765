/*
 * Only holds NoAds and IAPLife flags, with no behaviour.
 */
using UnityEngine;

public class LaunchController : MonoBehaviour
{
    public bool NoAds;
    public bool IAPLife;
}

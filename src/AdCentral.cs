/*
 * Shows a Unity Ads advertisement for the given placement identifier.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public static class AdCentral
{
    public static void ShowAd(string placement)
    {
        Advertisement.Show(placement);
    }
}

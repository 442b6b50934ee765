/*
 * Holds source and destination paths for Android manifests, one base set and one Google Play set.
 * It is loaded lazily as a singleton asset.
 */
using UnityEngine;

public class SwitcherSettings : ScriptableObject
{
    [Header("Base Android Manifest.")]
    public string originPath;
    public string destinationAmazonPath;
    public string destinationGooglePath;

    [Header("GooglePlay Android Manifest.")]
    public string originPathGoogle;
    public string destinationAmazonPathGoogle;
    public string destinationGooglePathGoogle;
    
    
    private static SwitcherSettings instance;

    public static SwitcherSettings Instance
    {
        get
        {
            // Loaded on first access and cached; if the helper returns null, the next access tries
            // again.
            if (instance == null)
            {
                instance = AdNetworkSettingsHelper.GetResourceInstance<SwitcherSettings>("_FPSProject/Scripts/AmazonSwitch", "Resources", "SwitcherSettings", "asset");
            }
            return instance;
        }
    }
}

/*
 * Stores per-platform Vungle app IDs in an asset that is loaded on first access to Instance and
 * then cached.
 */
using UnityEngine;

public class VungleSettings : ScriptableObject
{
    public string androidAppId;
    public string iosAppId;
    public string windowsAppId;
    
    private static VungleSettings instance;

    public static VungleSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = AdNetworkSettingsHelper.GetResourceInstance<VungleSettings>("_FPSProject/Scripts/Advertisements", "Resources", "VungleSettings", "asset");
              
            }
            return instance;
        }
    }
    
}

/*
 * Reports main menu events to two analytics backends. Each method sends a Unity Analytics custom
 * event with an empty parameter dictionary, writes a debug log line, and logs a Google Analytics
 * event with category Menu and the same action name through AnalyticsManager.Instance. Start
 * reports entering the menu once per component lifetime. Each public method reports one action per
 * call and does nothing to prevent duplicate events.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class MenuAnalytics : MonoBehaviour {

	// Use this for initialization
    void Start ()
    {
        // The empty dictionary means the event carries no parameters beyond its name.
        Analytics.CustomEvent("EnteredMainMenu", new Dictionary<string, object>());
        Debug.Log("Analitics: Entered Main menu");
        // If AnalyticsManager.Instance or its googleAnalytics field is null, this line throws
        // after the Unity event and the log line have already been sent.
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                      .SetEventCategory("Menu")
                                                      .SetEventAction("EnteredMainMenu"));
    }

    public void EnterWeaponStore()
    {
        // Event and action names are matched as exact strings, so this spelling must be used
        // wherever the event is looked up.
        Analytics.CustomEvent("EnteredWeaponsstore", new Dictionary<string, object>());
        Debug.Log("Analitics: Entered weapon store");
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                      .SetEventCategory("Menu")
                                                      .SetEventAction("EnteredWeaponsstore"));
    }
    public void EnterVehicleMode()
    {
        Analytics.CustomEvent("EnteredVehicleMode", new Dictionary<string, object>());
        Debug.Log("Analitics: Entered Vehicle Mode");
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                      .SetEventCategory("Menu")
                                                      .SetEventAction("EnteredVehicleMode"));
    }
    public void EnteredAssaultMode()
    {
        Analytics.CustomEvent("EnteredAssaultMode", new Dictionary<string, object>());
        Debug.Log("Analitics: Entered Assault Mode");
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                      .SetEventCategory("Menu")
                                                      .SetEventAction("EnteredAssaultMode"));
    }
    public void EnteredSniperMode()
    {
        Analytics.CustomEvent("EnteredSniperMode", new Dictionary<string, object>());
        Debug.Log("Analitics: Entered Sniper Mode");
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                      .SetEventCategory("Menu")
                                                      .SetEventAction("EnteredSniperMode"));
    }

    public void GetAdPowerUp()
    {
        Analytics.CustomEvent("AdPowerUp", new Dictionary<string, object>());
        Debug.Log("Analitics: GetAdPowerUp");
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder()
                                                      .SetEventCategory("Menu")
                                                      .SetEventAction("AdPowerUp"));
    }

}

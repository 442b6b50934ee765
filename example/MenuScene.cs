/*
 * Builds the main menu: a Languages component in auto mode, the analytics manager, a localized
 * title, and five buttons whose clicks call the matching MenuAnalytics method through Host.Listen.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Menu()
    {
        Add<Languages>("Languages").isAuto = true;
        GameObject analytics = Make("AnalyticsManager");
        analytics.AddComponent<AnalyticsManager>().googleAnalytics = analytics.AddComponent<GoogleAnalyticsV4>();
        Transform canvas = Make("Canvas").transform;
        // The title text starts empty, and the XLocalize key "MainMenuTitle" is the only source of
        // text given here.
        Label("Title", "", canvas).gameObject.AddComponent<XLocalize>().Key = "MainMenuTitle";
        MenuAnalytics menu = Add<MenuAnalytics>("MenuAnalytics");
        Host.Listen(Add<Button>("WeaponStoreButton", canvas).onClick, menu, m => m.EnterWeaponStore());
        Host.Listen(Add<Button>("VehicleModeButton", canvas).onClick, menu, m => m.EnterVehicleMode());
        Host.Listen(Add<Button>("AssaultModeButton", canvas).onClick, menu, m => m.EnteredAssaultMode());
        Host.Listen(Add<Button>("SniperModeButton", canvas).onClick, menu, m => m.EnteredSniperMode());
        Host.Listen(Add<Button>("AdPowerUpButton", canvas).onClick, menu, m => m.GetAdPowerUp());
    }
}

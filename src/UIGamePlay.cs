/*
 * Holds inspector references to gameplay HUD controls, the aiming crosshairs and the fire button
 * image, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlay : MonoBehaviour
{
    public GameObject runButton;
    public GameObject staminaButton;
    public GameObject jumputton;
    public GameObject weaponswap1;
    public GameObject weaponswap2;
    public GameObject zoomButton1;
    public GameObject zoomButton2;
    public GameObject strafearrows;
    public GameObject crosshairsAim;
    public Image fireButtonImage;
}

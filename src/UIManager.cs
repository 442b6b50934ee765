/*
 * Holds UI object references and an ads counter, and shows or hides the invulnerability panel when
 * one is assigned.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public GameObject Loader;
    public int AdsCount;
    public GameObject crouchButton;
    public GameObject nightVisionGoggles;
    public GameObject saveLifePanel;
    public GameObject invulnerabilityPanel;

    public void SetInvulnerabilityPanelStatus(bool status)
    {
        if (invulnerabilityPanel)
            invulnerabilityPanel.SetActive(status);
    }
}

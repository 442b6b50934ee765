/*
 * Holds the player's health and an invincibility countdown. ApplyDamage lowers health unless
 * invincible or already at zero; reaching zero freezes time, disables the camera and opens the
 * save-life panel. setInvencibilityTimer starts the countdown and shows the UI's invulnerability
 * panel, which Update hides when it runs out.
 */
using System.Collections;
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
    public WeaponBehavior WeaponBehaviorComponent;
    public Camera playerCamera;

    private Vector3 startPosition;
    private float invincibilityTimer;

    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        if (invincibilityTimer <= 0f)
            return;

        // Time.deltaTime is zero while Down holds the time scale at 0, so the countdown pauses
        // then.
        invincibilityTimer -= Time.deltaTime;
        if (invincibilityTimer <= 0f)
        {
            invincibilityTimer = 0f;
            UIManager ui = Locator.Get<UIManager>();
            if (ui)
                ui.SetInvulnerabilityPanelStatus(false);
        }
    }

    public void ApplyDamage(float damage)
    {
        // Ignores hits while invincible or already down, so Down is not repeated while health
        // stays at zero.
        if (invincibilityTimer > 0f || hitPoints <= 0f)
            return;

        // Clamped at zero: 30 hit points taking 50 damage become 0, not -20.
        hitPoints = Mathf.Max(hitPoints - damage, 0f);
        Debug.LogFormat("Player hit points: {0}", hitPoints);

        if (hitPoints <= 0f)
            Down();
    }

    private void Down()
    {
        if (playerCamera)
            playerCamera.enabled = false;

        Time.timeScale = 0f;

        UIManager ui = Locator.Get<UIManager>();
        if (ui && ui.saveLifePanel)
            ui.saveLifePanel.SetActive(true);
    }

    public void HealPlayer(float amount)
    {
        // Capped at 100, the starting value: 90 plus 25 gives 100.
        hitPoints = Mathf.Min(hitPoints + amount, 100f);
    }

    private void Die()
    {
        if (AnalyticsManager.Instance)
            AnalyticsManager.Instance.m_NumberOfDeaths++;
        Debug.Log("Player died");
    }

    public void ReturnToStart()
    {
        transform.position = startPosition;
    }

    public void ReenableCamera()
    {
        if (playerCamera)
            playerCamera.enabled = true;
    }

    public void setInvencibilityTimer(int seconds)
    {
        // Counted down in scaled time by Update.
        invincibilityTimer = seconds;
        UIManager ui = Locator.Get<UIManager>();
        if (ui)
            ui.SetInvulnerabilityPanelStatus(true);
    }

    public void SlowMo()
    {
        StartCoroutine(SlowMotion());
    }

    private IEnumerator SlowMotion()
    {
        Time.timeScale = 0.3f;
        // Waits in real time, because scaled time runs at 0.3 speed during the wait.
        yield return new WaitForRealSeconds(0.5f);
        // Restores normal speed only if nothing else changed the scale meanwhile, so a Down that
        // set it to 0 is kept.
        if (Time.timeScale == 0.3f)
            Time.timeScale = 1f;
    }
}

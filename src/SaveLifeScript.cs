/*
 * Runs the continue-or-die prompt shown after the player dies or falls. Each time the object is
 * enabled, button presses are ignored for one real-time second, and then SaveLife or DontSave
 * decides the outcome. SaveLife restores the FPSPlayer, returning it to the start first if
 * FallingDown was called, and grants an invulnerability timer. It then shows and counts a death ad
 * unless NoAds or IAPLife is set, hides the prompt and resumes time. DontSave resumes time, kills
 * the player and loads either the Menu or the current scene, depending on PowerUp state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class SaveLifeScript : MonoBehaviour {

    /// <summary>
    /// False until SafeGuard's one-second wait finishes; SaveLife and DontSave do nothing while it
    /// is false, so a tap carried over from gameplay cannot pick an option.
    /// </summary>
    bool m_SafeGuard = false;
    FPSPlayer player;
    private LaunchController launchController;
    [SerializeField] private UIManager UI;
    [SerializeField] private Text saveText;
    /// <summary>
    /// Seconds of invulnerability after a continue; Start overwrites it from BalanceCentral when
    /// that exists, and a value of 0 skips the timer.
    /// </summary>
    [Range(0, 20)] public int invulnerabilityShieldDuration = 3;

    /// <summary>
    /// Set by FallingDown; it tells SaveLife to move the player back to the start before reviving,
    /// and it is cleared once used.
    /// </summary>
    public bool m_FellDown = false;

    // Use this for initialization
    void Start()
    {
        UI = Locator.Get<UIManager>();
        launchController = Locator.Get<LaunchController>();
        if (launchController)
            if (launchController.NoAds || launchController.IAPLife)
                saveText.text = "Continue for free!";

        if (BalanceCentral.instance != null)
            invulnerabilityShieldDuration = BalanceCentral.instance.GetInvulnerabilityDuration();
    }


    /// <summary>
    /// Resets the guard on every enable, so each appearance of the prompt gets its own one-second
    /// delay.
    /// </summary>
    void OnEnable () {
        player = Locator.Get<FPSPlayer>();
        m_SafeGuard = false;
        StartCoroutine(SafeGuard());

        if (launchController)
            if (launchController.NoAds || launchController.IAPLife)
                saveText.text = "Continue for free!";
    }

    public void SaveLife()
    {
        if (m_SafeGuard)
        {
            if (m_FellDown)
            {
                player.ReturnToStart();
                m_FellDown = false;
            }
            
            player.ReenableCamera();
            // Passes the gap to 100, so a player at 35 hit points gets HealPlayer(65).
            player.HealPlayer(100f - player.hitPoints);
        
            if (invulnerabilityShieldDuration > 0)
                player.setInvencibilityTimer(invulnerabilityShieldDuration);

            // Start may have found no LaunchController, so the lookup is retried here before
            // deciding whether to show an ad.
            if (!launchController)
                launchController = Locator.Get<LaunchController>();
            if (launchController)
                if (!launchController.NoAds && !launchController.IAPLife)
                {
                    AdCentral.ShowAd("Ad5Death");
                    if (FindObjectOfType<LevelAnalytics>())
                    {
                        LevelAnalytics levelAnalytics = FindObjectOfType<LevelAnalytics>();
                        levelAnalytics.deathAds++;
                    }
                }

            UI.AdsCount++;
            gameObject.SetActive(false);

            Time.timeScale = 1f;
            if (launchController && !launchController.IAPLife && !launchController.NoAds)
            {
                AnalyticsManager.Instance.IncrementDeathWatches();
                AnalyticsManager.Instance.SendOffDeathVideos();
            }

            if(FindObjectOfType<LevelAnalytics>())
            {
                LevelAnalytics levelAnalytics = FindObjectOfType<LevelAnalytics>();
                Debug.LogFormat("Analytics: {0}, deathwatch", levelAnalytics.levelName);
            }

        }
    }
    public void DontSave()
    {
        if (m_SafeGuard)
        {
            Time.timeScale = 1f;
            UI.SetInvulnerabilityPanelStatus(false);
            KillPlayer();
            gameObject.SetActive(false);
        }
    }

    void KillPlayer()
    {
        player.SendMessage("Die", SendMessageOptions.DontRequireReceiver);
        PowerUp.NoPowerUp();

        // The branch depends on PowerUp's state after NoPowerUp: one path records the death and
        // loads the Menu scene, the other resets PowerUp and reloads the scene at
        // SceneManagement.Index.
        if (PowerUp.GetNoPowerUp())
        {
            PowerUp.PlayerDied();
            SceneManagement.Load("Menu");
        }
        else
        {
            PowerUp.Reset();
            SceneManagement.Load(SceneManagement.Index);
        }
    }

    /// <summary>
    /// Uses realtimeSinceStartup rather than scaled time, so the one-second wait still ends even
    /// when Time.timeScale is 0.
    /// </summary>
    IEnumerator SafeGuard()
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + 1f)
            yield return null;

        m_SafeGuard = true;
    }

    public void FallingDown()
    {
        m_FellDown = true;
    }
}

/*
 * Counts level time until the level end is flagged, marks the level complete if the player is
 * still alive at that moment, and adds a bonus per whole second under par.
 */
using UnityEngine;

public class PointSystemManager : MonoBehaviour
{
    public int points;
    public bool levelcomplete;

    [SerializeField] private float parTime = 600f;
    [SerializeField] private int pointsPerSecondLeft = 10;

    private float levelTime;
    private bool levelEnd;

    public bool levelEndTriggered
    {
        get { return levelEnd; }
        set
        {
            levelEnd = value;
            // Clearing the flag restarts the clock but leaves levelcomplete as it was.
            if (!value)
                return;

            FPSPlayer player = Locator.Get<FPSPlayer>();
            if (player && player.hitPoints > 0f)
                levelcomplete = true;
        }
    }

    void Update()
    {
        if (!levelEnd)
            levelTime += Time.deltaTime;
    }

    public void SetTimeBonusPoints()
    {
        // The cast truncates before multiplying: par 600 and 412.7 s taken give 187 × 10 = 1870
        // points.
        int bonus = (int)Mathf.Max(parTime - levelTime, 0f) * pointsPerSecondLeft;
        points += bonus;
        Debug.LogFormat("Time bonus: {0} points", bonus);
    }
}

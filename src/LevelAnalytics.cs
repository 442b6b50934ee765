/*
 * Reports one level session to Unity Analytics and to the Google Analytics tracker held by
 * AnalyticsManager.Instance. Start logs a "<levelName>Started" event, and Update sums levelTime.
 * SendAnalytics posts a "<levelName>_Played" summary with ad-watch counts, time, finish flag and
 * waves. OnDestroy sends that summary only while isLevelfinished is false, so code that sets the
 * flag must call SendAnalytics itself.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class LevelAnalytics : MonoBehaviour 
{
	[SerializeField] public string levelName;
	public int deathAds;
	public int ammoAds;
	
	/// <summary>
	/// Seconds summed from Time.deltaTime; it stops growing once isLevelfinished becomes true.
	/// </summary>
	[SerializeField] private float levelTime;
	[SerializeField] public bool isLevelfinished;
 
	/// <summary>
	/// When false, Start and Update do nothing, but SendAnalytics and OnDestroy still report.
	/// </summary>
	[SerializeField] private bool isActive = true;

	[SerializeField]public int waves = 1;

	void Start()
	{
		if (isActive)
		{
			string analyticLog = string.Format("{0}Started", levelName);
			Analytics.CustomEvent(analyticLog, new Dictionary<string, object>());
			AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("LevelStarted").SetEventAction(analyticLog));

			Debug.LogFormat("Analytics: {0}",analyticLog);
		}
	}

	void Update()
	{
		if (isActive && !isLevelfinished)
		{
			levelTime += Time.deltaTime;
		}
	}

	public void SendAnalytics()
	{
		string analyticLog = string.Format("{0}_Played", levelName);

		Debug.LogFormat("Analytic Event sent: {0}", analyticLog);


		Analytics.CustomEvent(analyticLog, new Dictionary<string, object>
		{
			{ "DeathWatches", deathAds},
			{ "AmmoWatches", ammoAds},
			{ "LevelTime", levelTime},
			{ "isLevelFinished", isLevelfinished.ToString() },
			{ "numberOfWavesPlayed", waves }
		});

		AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("LevelPlayed").SetEventAction(analyticLog));
		AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("DeathVideos").SetEventAction("Watched").SetEventLabel(analyticLog).SetEventValue(deathAds));
		// The cast to long drops the fraction, so 42.9 seconds is sent as 42.
		AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("LevelTime").SetEventAction("LevelTime").SetEventLabel(analyticLog).SetEventValue((long)levelTime));
		AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("isLevelFinished").SetEventAction(isLevelfinished.ToString()));
		AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("AmmoVideos").SetEventAction("Watched").SetEventLabel(analyticLog).SetEventValue(ammoAds));


		// Sends the five hits queued above.
		AnalyticsManager.Instance.googleAnalytics.DispatchHits();
	}

	void OnDestroy()
	{
		if (!isLevelfinished)
		{
			SendAnalytics();
		}
	}

	/// <summary>
	/// Logs to Unity Analytics only; it leaves isLevelfinished and the Google tracker untouched.
	/// </summary>
	public void OnLevelCompleted()
	{
		string analyticLog = string.Format("{0}Completed", levelName);
		Analytics.CustomEvent(analyticLog, new Dictionary<string, object>());
		Debug.LogFormat("Analytics: {0}", analyticLog);
	}
}

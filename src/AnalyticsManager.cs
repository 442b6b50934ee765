/*
 * Counts rewarded video watches of three kinds: death, ammo and power-up. Each kind has a lifetime
 * total kept in PlayerPrefs and a count for the life of this component; death and ammo also have a
 * count for the current level. The Increment methods bump these counters, and the SendOff methods
 * report them as they stand to Unity Analytics and Google Analytics. An increment made after a
 * send therefore shows up only in the next send.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component has started; any instance started
	/// later replaces it.
	/// </summary>
	public static AnalyticsManager Instance;

	public GoogleAnalyticsV4 googleAnalytics;

	//Most Rewared YTD
	public int m_DeathVideosWatchedTotal = 0;
	/// <summary>
	/// Session counters are never loaded or reset, so they start at zero with this component and
	/// only grow.
	/// </summary>
	public int m_DeathVideosWatchedSession = 0;

	public int m_AmmoVideosWatchedTotal = 0;
	public int m_AmmoVideosWatchedSession = 0;

	public int m_PowerUpVideosWatchedTotal = 0;
	public int m_PowerUpVideosWatchedSession = 0;

	/// <summary>
	/// The per-level counters are zeroed in Start and again on every level load.
	/// </summary>
	public int m_NumberOfDeaths = 0;
	public int m_NumberOfDeathWatches = 0;
	public int m_NumberOfAmmoWatches = 0;

	// Use this for initialization
	void Start ()
	{
		//PlayerPrefs
		if (PlayerPrefs.HasKey("DVWTotal"))
		{
			// These keys match the ones written by the Increment methods. A missing key leaves the
			// total at 0.
			m_DeathVideosWatchedTotal = PlayerPrefs.GetInt("DVWTotal");
		}
		if (PlayerPrefs.HasKey("AVWTotal"))
		{
			m_AmmoVideosWatchedTotal = PlayerPrefs.GetInt("AVWTotal");
		}
		if (PlayerPrefs.HasKey("PVWTotal"))
		{
			m_PowerUpVideosWatchedTotal = PlayerPrefs.GetInt("PVWTotal");
		}




		Instance = this;
		RestartAnalyticStats();
		// googleAnalytics must be assigned before Start runs; if it is null, this call throws a
		// NullReferenceException.
		googleAnalytics.StartSession();
	}


	/// <summary>
	/// Unity calls this after a new scene loads. Only the per-level counts reset; totals and
	/// session counts carry over.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		RestartAnalyticStats();	
		
	}

	void RestartAnalyticStats()
	{
		m_NumberOfDeaths = 0;
		m_NumberOfDeathWatches = 0;
		m_NumberOfAmmoWatches = 0;
	}

	/// <summary>
	/// Sends one Unity custom event holding all three counts. It also logs three Google events that
	/// share a category and action and differ by label, then dispatches them together.
	/// </summary>
	public void SendOffDeathVideos()
	{
		//UnityAnalytics
		Analytics.CustomEvent("DeathVideoWatched", new Dictionary<string, object>()
		{
			{ "Total", m_DeathVideosWatchedTotal },
			{ "Session", m_DeathVideosWatchedSession },
			{ "Level", m_NumberOfDeathWatches }
		});

		//GoogleAnalytics
		googleAnalytics.LogEvent(
			new EventHitBuilder()
			.SetEventCategory("DeathVideos")
			.SetEventAction("Watched")
			.SetEventLabel("Total")
			.SetEventValue(m_DeathVideosWatchedTotal));

		// The event value is the session count, e.g. 2 after two watches since this component
		// started.
		googleAnalytics.LogEvent(
			new EventHitBuilder()
			.SetEventCategory("DeathVideos")
			.SetEventAction("Watched")
			.SetEventLabel("Session")
			.SetEventValue(m_DeathVideosWatchedSession));

		googleAnalytics.LogEvent(
			new EventHitBuilder()
			.SetEventCategory("DeathVideos")
			.SetEventAction("Watched")
			.SetEventLabel("Level")
			.SetEventValue(m_NumberOfDeathWatches));

		googleAnalytics.DispatchHits();
	}

	public void SendOffAmmoVideos()
	{
		//UnityAnalytics
		Analytics.CustomEvent("AmmoVideoWatched", new Dictionary<string, object>()
		{
			{ "Total", m_AmmoVideosWatchedTotal },
			{ "Session", m_AmmoVideosWatchedSession },
			{ "Level", m_NumberOfAmmoWatches }
		});

		//GoogleAnalytics
		googleAnalytics.LogEvent(
			new EventHitBuilder()
			.SetEventCategory("AmmoVideos")
			.SetEventAction("Watched")
			.SetEventLabel("Total")
			.SetEventValue(m_AmmoVideosWatchedTotal));

		googleAnalytics.LogEvent(
			new EventHitBuilder()
			.SetEventCategory("AmmoVideos")
			.SetEventAction("Watched")
			.SetEventLabel("Session")
			.SetEventValue(m_AmmoVideosWatchedSession));

		googleAnalytics.LogEvent(
			new EventHitBuilder()
			.SetEventCategory("AmmoVideos")
			.SetEventAction("Watched")
			.SetEventLabel("Level")
			.SetEventValue(m_NumberOfAmmoWatches));

		googleAnalytics.DispatchHits();
	}

	/// <summary>
	/// Power-up watches have no per-level counter, so only the Total and Session values are
	/// reported.
	/// </summary>
	public void SendOffPowerUpVideos()
	{
		//UnityAnalytics
		Analytics.CustomEvent("PowerUpVideoWatched", new Dictionary<string, object>()
		{
			{ "Total", m_PowerUpVideosWatchedTotal },
			{ "Session", m_PowerUpVideosWatchedSession }
		});

		//GoogleAnalytics
		googleAnalytics.LogEvent(
			new EventHitBuilder()
			.SetEventCategory("PowerUpVideos")
			.SetEventAction("Watched")
			.SetEventLabel("Total")
			.SetEventValue(m_PowerUpVideosWatchedTotal));

		googleAnalytics.LogEvent(
			new EventHitBuilder()
			.SetEventCategory("PowerUpVideos")
			.SetEventAction("Watched")
			.SetEventLabel("Session")
			.SetEventValue(m_PowerUpVideosWatchedSession));


		googleAnalytics.DispatchHits();
	}

	#region Increment/Decrement Stats

	/// <summary>
	/// Bumps all three death counters but persists only the total. PlayerPrefs.SetInt writes to
	/// memory; the value reaches disk on PlayerPrefs.Save or when the app quits.
	/// </summary>
	public void IncrementDeathWatches()
	{
		m_DeathVideosWatchedTotal++;
		m_DeathVideosWatchedSession++;
		m_NumberOfDeathWatches++;

		PlayerPrefs.SetInt("DVWTotal", m_DeathVideosWatchedTotal);
	}

	public void IncrementAmmoWatches()
	{
		m_AmmoVideosWatchedTotal++;
		m_AmmoVideosWatchedSession++;
		m_NumberOfAmmoWatches++;

		PlayerPrefs.SetInt("AVWTotal", m_AmmoVideosWatchedTotal);
	}

	/// <summary>
	/// Bumps the power-up total and session count and stores the new total under "PVWTotal".
	/// </summary>
	public void IncrementPowerUpWatches()
	{
		m_PowerUpVideosWatchedTotal++;
		m_PowerUpVideosWatchedSession++;

		PlayerPrefs.SetInt("PVWTotal", m_PowerUpVideosWatchedTotal);
	}

	#endregion

}

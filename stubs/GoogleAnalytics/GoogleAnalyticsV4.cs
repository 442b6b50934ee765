// Stand-in for the Google Analytics plugin: hits are queued and written to the log when dispatched.
using System.Collections.Generic;
using UnityEngine;

public class EventHitBuilder
{
    internal string category = "", action = "", label = "";
    internal long value;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public float dispatchPeriod = 5f;
    readonly List<EventHitBuilder> hits = new List<EventHitBuilder>();
    float sinceDispatch;

    public void StartSession() => Debug.Log("GoogleAnalytics: session started");

    public void LogEvent(EventHitBuilder builder) => hits.Add(builder);

    /// <summary>
    /// This stub only logs each queued hit and drops it; the Google Analytics plugin sends hits to
    /// the service.
    /// </summary>
    public void DispatchHits()
    {
        foreach (EventHitBuilder hit in hits)
            Debug.LogFormat("GoogleAnalytics hit: {0}, {1}, {2}, {3}", hit.category, hit.action, hit.label, hit.value);
        hits.Clear();
        sinceDispatch = 0f;
    }

    void Update()
    {
        sinceDispatch += Time.unscaledDeltaTime;
        if (sinceDispatch >= dispatchPeriod)
            DispatchHits();
    }
}

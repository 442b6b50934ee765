/*
 * Sends Unity Analytics custom events for horde mode: one per wave entered, carrying the wave
 * number, and an empty one when the mode finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class ABTest_HordeModeEventRecorder : MonoBehaviour
{
    public static ABTest_HordeModeEventRecorder instance;

    void Awake()
    {
        instance = this;
    }

    public void EnterWave(int wave)
    {
        Analytics.CustomEvent("HordeModeEnterWave", new Dictionary<string, object> { { "Wave", wave } });
    }

    public void HordeModeFinished()
    {
        Analytics.CustomEvent("HordeModeFinished", new Dictionary<string, object>());
    }
}

/*
 * Toggles the Light on the same GameObject on and off forever, once per interval, from a coroutine
 * started in Start. If the object has no Light, it logs an error and never flickers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//===============================================
//===============================================
public class LightFlicker : MonoBehaviour
{
    private Light light;

    [Tooltip("Interval at which the light flickers, in seconds")]
    public float interval = 1.0f;

    // Use this for initialization
    void Start()
    {
        light = GetComponent<Light>();
        if (light)
        {
            StartCoroutine(flickering());
        }
        else
        {
            Debug.LogError("There was no light in the gameobject");
        }
    }

    IEnumerator flickering()
    {
        while (true)
        {
            // Each pass flips the current state, so one full on-off cycle takes two intervals; an
            // interval of 1.0 gives one second lit and one second dark.
            light.enabled = !light.enabled;
            yield return new WaitForSeconds(interval);
        }
    }
}
//===============================================
//===============================================

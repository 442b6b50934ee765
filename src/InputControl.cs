/*
 * Toggles a zoomed flag on each zoom button click and logs it.
 */
using UnityEngine;

public class InputControl : MonoBehaviour
{
    public bool zoomed;

    public void OnZoomButtonClick()
    {
        zoomed = !zoomed;
        Debug.LogFormat("Zoomed: {0}", zoomed);
    }
}

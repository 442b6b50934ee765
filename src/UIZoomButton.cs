/*
 * Connects ZoomButton's click to the scene's InputControl, which is looked up by type and told
 * about the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIZoomButton : MonoBehaviour {

    public Button ZoomButton;

    InputControl inputControl;

    // Use this for initialization
    void Start()
    {
        Button btn = ZoomButton.GetComponent<Button>();

        btn.onClick.AddListener(ZoomAction);
    }

    void ZoomAction()
    {
        Debug.Log("Click on zoom button");

        // Searched for on every click rather than cached.
        inputControl = FindObjectOfType<InputControl>();
        inputControl.OnZoomButtonClick();
    }
}

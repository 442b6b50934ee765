/*
 * Shows the result panel when one is assigned and logs the opening; dynamicText only holds
 * strings.
 */
using UnityEngine;

public class ResultScreenController : MonoBehaviour
{
    [SerializeField] private GameObject resultPanel;

    public string[] dynamicText = new string[0];

    public void Open()
    {
        if (resultPanel)
            resultPanel.SetActive(true);
        Debug.Log("Result screen opened");
    }
}

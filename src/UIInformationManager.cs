/*
 * Holds level and enemy text fields, reachable through a static Instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInformationManager : MonoBehaviour
{
    public static UIInformationManager Instance;

    public Text m_LevelText;
    public Text m_EnemyText;

    void Awake()
    {
        Instance = this;
    }
}

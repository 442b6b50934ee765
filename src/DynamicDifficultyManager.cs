/*
 * Exposes current and previous difficulty values, both defaulting to 1, through a static Instance
 * set in Awake; this code only reads them.
 */
using UnityEngine;

public class DynamicDifficultyManager : MonoBehaviour
{
    public static DynamicDifficultyManager Instance;

    [SerializeField] private float difficulty = 1f;
    [SerializeField] private float previousDifficulty = 1f;

    void Awake()
    {
        Instance = this;
    }

    public float GetDifficulty()
    {
        return difficulty;
    }

    public float GetPreviousDifficulty()
    {
        return previousDifficulty;
    }
}

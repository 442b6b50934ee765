/*
 * Exposes an inspector-tuned invulnerability duration, defaulting to 3, through a static instance
 * that Awake sets.
 */
using UnityEngine;

public class BalanceCentral : MonoBehaviour
{
    public static BalanceCentral instance;

    [SerializeField] private int invulnerabilityDuration = 3;

    void Awake()
    {
        instance = this;
    }

    public int GetInvulnerabilityDuration()
    {
        return invulnerabilityDuration;
    }
}

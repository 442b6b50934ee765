using UnityEngine;

/// <summary>
/// Sets passed once any collider tagged Player enters this trigger.
/// </summary>
public class PlayerTrigger : MonoBehaviour
{
    public bool passed;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
            passed = true;
    }
}

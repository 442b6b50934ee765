/*
 * Subtracts damage from hit points and destroys the whole game object once they reach zero or
 * below.
 */
using UnityEngine;

public class CharacterDamage : MonoBehaviour
{
    public float hitPoints = 100f;

    public void ApplyDamage(float damage, Vector3 attackDir, Vector3 attackerPos)
    {
        hitPoints -= damage;
        if (hitPoints <= 0f)
            Destroy(gameObject);
    }
}

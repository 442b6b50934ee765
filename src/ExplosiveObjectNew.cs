/*
 * Explodes once: damages the player if within radius of this object, then destroys it.
 */
using UnityEngine;

public class ExplosiveObjectNew : MonoBehaviour
{
    [SerializeField] private float radius = 5f;
    [SerializeField] private float damage = 50f;

    private bool exploded;

    public void Explode()
    {
        // Guards against a second call in the same frame, since Destroy only takes effect at the
        // end of the frame.
        if (exploded)
            return;
        exploded = true;

        FPSPlayer player = Locator.Get<FPSPlayer>();
        if (player && Vector3.Distance(player.transform.position, transform.position) <= radius)
            player.ApplyDamage(damage);

        Debug.Log("Explosion");
        Destroy(gameObject);
    }
}

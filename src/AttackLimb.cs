/*
 * Tags a limb with an attack type and switches its collider, if any, on or off.
 */
using UnityEngine;

public class AttackLimb : MonoBehaviour
{
    public eAttackLimb type;

    public eAttackLimb Type
    {
		get { return type; }
    }


	public void Enable (bool enable)
	{
		if (gameObject.GetComponent<Collider>())
			gameObject.GetComponent<Collider>().enabled = enable;
	}

}

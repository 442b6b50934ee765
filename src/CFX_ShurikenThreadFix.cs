/*
 * On enable, collects all child particle systems, waits one frame, then plays each one along with
 * its own children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;
	void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
		StartCoroutine("WaitFrame");
	}
	
    IEnumerator WaitFrame()
    {
        yield return null;

        foreach (ParticleSystem ps in systems)
        {
            ps.Play(true);
        }
    }
}

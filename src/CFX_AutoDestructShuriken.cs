using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]                          //Set in the inspector "Stop Action" = None! This script iterate particle systems
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;
	
	void OnEnable()
    {
		StartCoroutine("CheckIfAlive");	
	}
	
    /// <summary>
    /// Polls every 0.5 s. IsAlive(true) includes child systems, so the object is removed only after
    /// all of them finish.
    /// </summary>
    IEnumerator CheckIfAlive ()
    {
		while(true)
        {
			yield return new WaitForSeconds(0.5f);
            if(!this.GetComponent<ParticleSystem>().IsAlive(true))	//If all of the current particles are no longer alive, this is false
            {
				// Deactivating keeps the object for reuse; enabling it again restarts the polling.
				if(OnlyDeactivate)
                {
					this.gameObject.SetActive(false);
				}
                else
                {
					Destroy(this.gameObject);
				}
				break;
			}
		}     
	}
}

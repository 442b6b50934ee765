/*
 * Shows one of two mount GameObjects, chosen by activeAnimal, and hides both on request. Values
 * other than 1 or 2 activate nothing, and the mountedAnimalBehaviour fields are not read here.
 */
using UnityEngine;

//===============================================
//===============================================
public class MountedAnimal : MonoBehaviour
{
	public int activeAnimal;
	
	public mountedAnimalBehaviour mountedAnimal;
	public GameObject mountanimal1;

	public mountedAnimalBehaviour mountedAnimal2;
	public GameObject mountanimal2;
	
	public void Activatemount()
	{
		if(activeAnimal == 1)
		{
			mountanimal1.SetActive(true);	
		}
		if(activeAnimal == 2)
		{
			mountanimal2.SetActive(true);	
		}								
	}
	
	public void Deactivatemount()
	{
        // Always turns both mounts off, whatever the value of activeAnimal.
        mountanimal1.SetActive(false);
        mountanimal2.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
//===============================================
//===============================================

/*
 * Each grid cell records the object inside its trigger into its grandparent AIPlayer's
 * detectionArray, at a slot numbered by the cell's own name.
 */
using UnityEngine;

public class GridObjectController : MonoBehaviour
{
    [SerializeField]
    [ReadOnly]
    private int index;
    
    private void Awake() 
    {
        // Drops the first seven characters of the name; the rest must parse as an integer, e.g.
        // seven characters then "12" gives 12.
        string data = this.gameObject.name.Substring(7);
        index = int.Parse(data);        
    }
    private void OnTriggerEnter(Collider other)
    {
        gameObject.transform.parent.parent.GetComponent<AIPlayer>().detectionArray[index] = other.gameObject;
    }

    private void OnTriggerExit(Collider other)
    {
        gameObject.transform.parent.parent.GetComponent<AIPlayer>().detectionArray[index] = null;
    }
}

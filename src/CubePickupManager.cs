/*
 * Spawns a burst of cube prefabs around a point, each at a random offset and given the caller's
 * material on all its renderers.
 */
using UnityEngine;

public class CubePickupManager : MonoBehaviour{

    [SerializeField]
    private GameObject cubePrefab;

    [Tooltip("Cubes spawned per call")]
    [SerializeField]
    private int numberOfBlocks;

    [Tooltip("Maximum offset in m from the spawn point on each axis")]
    [SerializeField]
    private float spread;

    public void SpawnBlocks(Vector3 position, Material material){
        for(int i = 0; i < numberOfBlocks; i++){
            // Each axis is drawn on its own, so cubes fill a box of side 2 × spread; spread 0.5
            // gives offsets from -0.5 to 0.5 m.
            Vector3 offset = new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), Random.Range(-spread, spread));
            GameObject cube = Instantiate(cubePrefab, position + offset, Quaternion.identity);

            // Covers renderers on child objects too, so prefabs made of several parts are fully
            // recoloured.
            foreach(Renderer cubeRenderer in cube.GetComponentsInChildren<Renderer>()){
                cubeRenderer.material = material;
            }
        }
        Debug.Log("Spawned " + numberOfBlocks + " cubes");
    }
}

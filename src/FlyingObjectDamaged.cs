/*
 * Keeps the helicopter's health, flashes its renderers red after a non-lethal hit and, when health
 * reaches zero, sends DestroyVehicle to the same GameObject. The colour to restore is read once in
 * Start from the first available renderer and written back to every material. GetVehicleMaterial
 * gives the state controller the material it passes on when spawning debris.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyingObjectDamaged : MonoBehaviour {

    [Header("Damage System Settings.")]
    [Tooltip("Health points of the helicopter")]
    [SerializeField]
    private float health;

    [Tooltip("Value for damaging the vehicle, this value is multiplied for the original weapon value per shot")]
    [SerializeField]
    private int damageValue;

    [Header("Vehicle meshes")]

    [Tooltip("Mesh renderer from each of the parts from the model")]
    [SerializeField]
    private List<MeshRenderer> vehicleRenderers;

    [Tooltip("Skin mesh renderer from each of the parts from the model")]
    [SerializeField]
    private List<SkinnedMeshRenderer> vehicleSkinRenderers;

    private Coroutine flashCorountine;
    /// <summary>
    /// One colour serves all parts; if both renderer lists are empty, it keeps its default and the
    /// flash changes nothing.
    /// </summary>
    private Color originalColour;

    private void Start(){
        if(vehicleRenderers.Count > 0){
            originalColour = vehicleRenderers[0].material.color;
        }else if(vehicleSkinRenderers.Count > 0){
            originalColour = vehicleSkinRenderers[0].material.color;
        }
    }

    /// <summary>
    /// The incoming damage is multiplied by damageValue. Hits after health reached zero are
    /// ignored, so DestroyVehicle is sent once.
    /// </summary>
    public void ApplyDamage(int damage){

        Debug.Log("Taking damage");
        // Example: damage 10 with damageValue 3 takes 30 points, so 25 health falls to −5 and the
        // vehicle dies.
        int totalDamage = (damage * damageValue);
        if (health > 0){
            health -= totalDamage;
        }else{
            return;
        }

        // A running flash is stopped so two never overlap. On a killing hit no new flash starts,
        // so the colours stay as the stopped flash left them.
        if (flashCorountine != null){
            StopCoroutine(flashCorountine);
        }

        if (health <= 0.0F){

            Debug.Log("Is dead");
            gameObject.SendMessage("DestroyVehicle");

        }else{

            flashCorountine = StartCoroutine(FlashDamage());

        }

    }

    private IEnumerator FlashDamage(){

        if (vehicleRenderers.Count > 0){

            foreach(MeshRenderer mesh in vehicleRenderers){
                mesh.material.color = Color.red;
            }

            yield return new WaitForSeconds(0.5f);

            foreach(MeshRenderer mesh in vehicleRenderers){
                mesh.material.color = originalColour;
            }
        }
        
        // The two flashes run one after the other. With both lists filled, the whole effect lasts
        // one second, and skinned parts turn red only after the plain meshes are restored.
        if (vehicleSkinRenderers.Count > 0){

            Material[] materials;

            foreach (SkinnedMeshRenderer mesh in vehicleSkinRenderers){
                // materials gives this renderer's own material instances, so the colour change
                // affects only this renderer.
                materials = mesh.materials;
                foreach(Material mat in materials){
                    mat.color = Color.red;
                }
            }

            yield return new WaitForSeconds(0.5f);

            foreach (SkinnedMeshRenderer mesh in vehicleSkinRenderers){
                materials = mesh.materials;
                foreach(Material mat in materials){
                    mat.color = originalColour;
                }
            }

        }

    }

    public Material GetVehicleMaterial(){

        if(vehicleRenderers.Count > 0){
            return vehicleRenderers[0].material;
        }else if(vehicleSkinRenderers.Count > 0){
            // Skinned renderers must have at least two materials, since the second one is
            // returned.
            return vehicleSkinRenderers[0].materials[1];
        }else{
            return null;
        }
    }
}

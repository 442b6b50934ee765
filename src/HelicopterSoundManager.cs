/*
 * Plays the helicopter and bullet explosion clips as one-shots on one shared audio source, so they
 * can overlap without replacing its main clip.
 */
using UnityEngine;

public class HelicopterSoundManager : MonoBehaviour{

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip helicopterExplosionClip;

    [SerializeField]
    private AudioClip bulletExplosionClip;

    public void PlayHelicopterExplosionSound(){
        audioSource.PlayOneShot(helicopterExplosionClip);
    }

    public void PlaybulletExplosionSound(){
        audioSource.PlayOneShot(bulletExplosionClip);
    }
}

/*
 * Polls a breakable object every checkTimer seconds. Once it reports broken, the lock indicator
 * turns from red to green, unlocked becomes true, and a success sound plays once from the player's
 * AudioSource. OpenDoor plays the door animation and disables this component, which stops any
 * further polling.
 */
using UnityEngine;

//===============================================
//===============================================
public class openGate : MonoBehaviour
{

    private FPSPlayer player;
    public BreakableObjectNew trigger1;
    public Animation animz;

    public AudioClip successSound;

    private bool played;

    public bool unlocked;
    private float timer;
    public float checkTimer;

    public GameObject lockIndicator;
    // Use this for initialization
    void Start()
    {
        // Requires an animation clip named doorOpenSample1 on animz, and WrapMode.Once plays it a
        // single time.
        animz["doorOpenSample1"].wrapMode = WrapMode.Once;

        lockIndicator.GetComponent<Renderer>().material.color = Color.red;

        player = Locator.Get<FPSPlayer>();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // With checkTimer at 0 or below, the check runs on every frame.
        if (timer >= checkTimer)
        {
            CheckLocked();
            timer = 0;
        }
    }

    void CheckLocked()
    {
        if (trigger1.broken == true)
        {
            lockIndicator.GetComponent<Renderer>().material.color = Color.green;
            unlocked = true;
            if (!played)
            {
                player.GetComponent<AudioSource>().PlayOneShot(successSound, 0.45f);
                played = true;
            }
        }
    }

    public void OpenDoor()
    {
        animz.Play("doorOpenSample1");
        enabled = false;
    }
}
//===============================================
//===============================================

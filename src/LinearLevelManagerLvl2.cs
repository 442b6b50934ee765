/*
 * Runs a linear tutorial for a level as a fixed sequence of stages, checked from Update. Each
 * stage waits for one condition: an enemy group at zero health, a set of objects destroyed, a
 * trigger passed, the player crouching, or night vision switched on. When the condition holds, the
 * stage hides its prompts, destroys its remaining objects, shows the next stage's prompts and
 * calls NextStage. NextStage also resets fTimer, and Update only runs the state machine once
 * fTimer reaches 3, so each stage is checked only after about three seconds. Nothing advances
 * while the UIManager's loader object is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;


//===============================================
//===============================================
public class LinearLevelManagerLvl2 : MonoBehaviour
{
    /// <summary>
    /// Start activates every entry of this array; the array is not used anywhere else in this
    /// class.
    /// </summary>
    public GameObject[] OriginalDeactivate;

	public AudioSource[] LevelAmbience;
	public FPSPlayer player;
    /// <summary>
    /// Each Stats array is the enemy group that one shooting stage waits on. The stage passes once
    /// every non-null entry has Health at or below zero, so an empty array passes on its first
    /// check.
    /// </summary>
    public Stats[] enemies;
    public Stats[] enemies2;
    public Stats[] enemies3;
    public Stats[] enemiesCore;
    public Stats[] enemies4;
    public Stats[] enemiesBoss;


    public GameObject TutorialCanvas;

    /// <summary>
    /// Stages use paired arrays: the plain array holds prompts that are shown while the stage runs
    /// and hidden when it ends, and the Objs array holds objects whose surviving entries are
    /// destroyed when the stage ends.
    /// </summary>
    public GameObject[] ShootTutorial;
    public GameObject[] ShootTutorialObjs;
    public GameObject[] MoveToTutorial;
    public GameObject[] MoveToTutorialObjs;	
    /// <summary>
    /// The MoveTo stage waits for this trigger's passed flag. This class only reads the flag and
    /// never resets it, so a trigger already passed earlier ends its stage on the first check.
    /// </summary>
    public PlayerTrigger MoveToTutorialTrigger;

    public GameObject[] ShootTutorial2;
    public GameObject[] ShootTutorialObjs2;
    public GameObject[] MoveToTutorial2;
    public GameObject[] MoveToTutorialObjs2;
    public PlayerTrigger MoveToTutorialTrigger2;

    public GameObject[] ShootTutorial3;
    public GameObject[] ShootTutorialObjs3;

    public GameObject[] UnlockTutorial;
    public Animation Unlockanim;
    /// <summary>
    /// The Unlock stage passes only when every entry here has been destroyed or was never assigned.
    /// Unlockanim is played when that stage begins, not when it ends.
    /// </summary>
    public GameObject[] UnlockTutorialObjs;

    public GameObject[] MoveToTutorial3;
    public GameObject[] MoveToTutorialObjs3;
    public PlayerTrigger MoveToTutorialTrigger3;

    public GameObject[] BreakTutorial;
    /// <summary>
    /// The Break stage passes only when every entry in this array has been destroyed or is
    /// unassigned.
    /// </summary>
    public GameObject[] BreakTutorialObjs;

    public GameObject[] CrouchTutorial;
    /// <summary>
    /// State_Break overwrites this with the UIManager's crouch button, so any value set in the
    /// inspector is replaced. State_ShootBoss hides it at the end.
    /// </summary>
    public GameObject CrouchTutorialObj;

    public GameObject[] MoveToTutorialCrawl;
    public GameObject[] MoveToTutorialObjsCrawl;
    public PlayerTrigger MoveToTutorialTriggerCrawl;

    public GameObject[] ShootTutorialCore;
    public GameObject[] ShootTutorialObjsCore;

    public GameObject[] UnlockTutorial2;
    public Animation Unlockanim2;
    public GameObject[] UnlockTutorialObjs2;

    public GameObject[] VisionTutorial;

    /// <summary>
    /// Assigned in State_Unlock2 from the UIManager's goggles object and hidden in State_ShootBoss,
    /// so it stays null before the Unlock2 stage has run.
    /// </summary>
    private GameObject nightVisionCanvas;
    private bool located;

    public GameObject directionalLight;
    /// <summary>
    /// State_Unlock2 replaces this with the enableNightVision component on the goggles canvas.
    /// State_Vision then reads its nightVision flag.
    /// </summary>
    public enableNightVision nightVision;

    public GameObject[] MoveToTutorial4;
    public GameObject[] MoveToTutorialObjs4;
    public PlayerTrigger MoveToTutorialTrigger4;

    public GameObject[] ShootTutorial4;
    public GameObject[] ShootTutorialObjs4;
    public GameObject[] ShootTutorialBoss;
    public GameObject[] ShootTutorialObjsBoss;
    public Animation Unlockanim3;

    public Image EndTutorialObj;

    /// <summary>
    /// The declared order is the order in which the stages run, because NextStage just increments
    /// the value. Reordering the members reorders the tutorial. Finished has no case in
    /// StateMachine, so reaching it stops all stage checks.
    /// </summary>
    public enum TutorialStage
    {
		Shoot = 0,
        MoveTo,
        Shoot2,
        MoveTo2,
        Shoot3,

        Unlock,

        MoveTo3,

        Break,

        Crouch,
        MoveToCrawl,
        ShootCore,

        Unlock2,

        Vision,
        MoveTo4,
        Shoot4,

        ShootBoss,
        Finished
    }

    private TutorialStage stage = TutorialStage.Shoot;
    private Vector3 originalrot;
    private Vector3 originalpos;
    /// <summary>
    /// Seconds since the scene started or since the last NextStage, capped at 3.5.
    /// </summary>
    float fTimer;
    /// <summary>
    /// Set once, two seconds in, when the player's current rotation is copied into originalrot.
    /// </summary>
    bool bSavedRotation = false;
    [HideInInspector]
    public bool finished;

    bool bFlag1 = false;

	private UIManager UI;
	private UIGamePlay gameplay;
    private UIInformationManager infomngr;

    void Awake()
	{
		// Registers this instance so other code can fetch it with Locator.Get. Doing it in Awake
		// means it is registered before the Start methods of objects loaded with the scene run.
		Locator.Add (this);
	}


    // Use this for initialization
    void Start()
    {

		UI = Locator.Get<UIManager> ();

		gameplay = Locator.Get<UIGamePlay>();
		// The player assigned in the inspector is replaced here by the FPSPlayer that the Locator
		// returns.
		player = Locator.Get<FPSPlayer>();

        infomngr = UIInformationManager.Instance;
        foreach (GameObject a in OriginalDeactivate)
        {
            a.SetActive(true);
        }
        // Hides the parent object of the enemy count text, which turns off the enemy counter UI
        // during this level.
        infomngr.m_EnemyText.transform.parent.gameObject.SetActive(false);
    }



    /// <summary>
    /// All of the EnemiesDied variants follow one rule. A null or destroyed entry counts as dead,
    /// and the method returns false at the first entry still above zero Health.
    /// </summary>
    bool EnemiesDied()
    {
        foreach (Stats enemy in enemies)
        {
            if (enemy != null && enemy.Health > 0)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Uses Unity's bool conversion, which is false for destroyed objects. It returns true only
    /// when every entry has been destroyed or was never assigned, and an empty array passes at
    /// once.
    /// </summary>
    bool LocksDied()
    {
        foreach (GameObject enemy in UnlockTutorialObjs)
        {
            if (enemy)
                return false;
        }
        return true;
    }

    bool EnemiesDied2()
    {
        foreach (Stats enemy in enemies2)
        {
            if (enemy != null && enemy.Health > 0)
                return false;
        }
        return true;
    }
    bool EnemiesDied3()
    {
        foreach (Stats enemy in enemies3)
        {
            if (enemy != null && enemy.Health > 0)
                return false;
        }
        return true;
    }


    bool ItemBroken()
    {
        foreach (GameObject item in BreakTutorialObjs)
        {
            if (item)
                return false;
        }
        return true;
    }

    bool EnemiesDiedCore()
    {
        foreach (Stats enemy in enemiesCore)
        {
            if (enemy != null && enemy.Health > 0)
                return false;
        }
        return true;
    }

    bool LocksDied2()
    {
        foreach (GameObject enemy in UnlockTutorialObjs2)
        {
            if (enemy)
                return false;
        }
        return true;
    }

    bool EnemiesDied4()
    {
        foreach (Stats enemy in enemies4)
        {
            if (enemy != null && enemy.Health > 0)
                return false;
        }
        return true;
    }

    bool EnemiesDiedBoss()
    {
        foreach (Stats enemy in enemiesBoss)
        {
            if (enemy != null && enemy.Health > 0)
                return false;
        }
        return true;
    }

    // Update is called once per frame
    void Update()
    {

        // While the loader object is active, the whole update is skipped, fTimer included, so the
        // tutorial clock starts only after loading ends. After that, the gameplay UI and the
        // tutorial canvas are activated again on every frame. If UI or its Loader is null, this
        // block is skipped and the tutorial runs without waiting.
        if (UI && UI.Loader) {
            if (UI.Loader.gameObject.activeSelf)
                return;
            gameplay.gameObject.SetActive(true);

            TutorialCanvas.SetActive(true);
        }

        // For example, at 60 fps deltaTime is about 0.0167, so fTimer reaches 3 after about 180
        // frames. The cap stops it from growing while a stage waits.
        fTimer = Mathf.Min(fTimer + Time.deltaTime, 3.5f);
        if (fTimer >= 2.0f && !bSavedRotation)
        {
            bSavedRotation = true;
            originalrot = player.transform.rotation.eulerAngles;
        }
        // The first stage is checked one second after the rotation is saved, and each later stage
        // is checked three seconds after NextStage resets the timer.
        if (fTimer >= 3)
            StateMachine();
    }


    void StateMachine()
    {
        // Finished, or any value past it, matches no case, so the machine stays idle from then on.
        switch (stage)
        {

            case TutorialStage.Shoot:
                State_Shoot();
                break;
            case TutorialStage.MoveTo:
                State_MoveTo();
                break;
            case TutorialStage.Shoot2:
                State_Shoot2();
                break;
            case TutorialStage.MoveTo2:
                State_MoveTo2();
                break;
            case TutorialStage.Shoot3:
                State_Shoot3();
                break;
            case TutorialStage.Unlock:
                State_Unlock();
                break;
            case TutorialStage.MoveTo3:
                State_MoveTo3();
                break;
            case TutorialStage.Break:
                State_Break();
                break;
            case TutorialStage.Crouch:
                State_Crouch();
                break;
            case TutorialStage.MoveToCrawl:
                State_MoveToCrawl();
                break;
            case TutorialStage.ShootCore:
                State_ShootCore();
                break;
            case TutorialStage.Unlock2:
                State_Unlock2();
                break;
            case TutorialStage.Vision:
                State_Vision();
                break;
            case TutorialStage.MoveTo4:
                State_MoveTo4();
                break;
            case TutorialStage.Shoot4:
                State_Shoot4();
                break;
            case TutorialStage.ShootBoss:
                State_ShootBoss();
                break;

        }
    }

    /// <summary>
    /// This first stage turns its own prompts on at every check, because no earlier stage does
    /// that. Every later stage has its prompts turned on by the stage before it.
    /// </summary>
    private void State_Shoot()
    {
        // Tutorial 1 : Shoot 
        for (int i = 0; i < ShootTutorial.Length; i++)
        {
            if (ShootTutorial[i])
                ShootTutorial[i].SetActive(true);
        }
        if (EnemiesDied())
        {
            for (int i = 0; i < ShootTutorial.Length; i++)
            {
                if (ShootTutorial[i])
                    ShootTutorial[i].SetActive(false);
            }
            for (int i = 0; i < ShootTutorialObjs.Length; i++)
            {
                if (ShootTutorialObjs[i])
                    Destroy(ShootTutorialObjs[i]);
            }

            for (int i = 0; i < MoveToTutorial.Length; i++)
            {
                if (MoveToTutorial[i])
                    MoveToTutorial[i].SetActive(true);
            }

            NextStage();
            // Sets the fire button image color to white when the first shooting stage ends.
            gameplay.fireButtonImage.color = Color.white;
        }
	}

    private void State_MoveTo()
    {
        // This stage has no timeout. It waits for as long as the trigger has not been passed.
        if (MoveToTutorialTrigger.passed)
        {
            for (int i = 0; i < MoveToTutorial.Length; i++)
            {
                if (MoveToTutorial[i])
                    MoveToTutorial[i].SetActive(false);
            }
            for (int i = 0; i < MoveToTutorialObjs.Length; i++)
            {
                if (MoveToTutorialObjs[i])
                    Destroy(MoveToTutorialObjs[i]);
            }

            for (int i = 0; i < ShootTutorial2.Length; i++)
            {
                if (ShootTutorial2[i])
                    ShootTutorial2[i].SetActive(true);
            }

            NextStage();
        }
    }

    private void State_Shoot2()
    {
        // ANUAL SHOOT
        if (EnemiesDied2())
        {
            for (int i = 0; i < ShootTutorial2.Length; i++)
            {
                if (ShootTutorial2[i])
                    ShootTutorial2[i].SetActive(false);
            }
            for (int i = 0; i < ShootTutorialObjs2.Length; i++)
            {
                if (ShootTutorialObjs2[i])
                    Destroy(ShootTutorialObjs2[i]);
            }
            for (int i = 0; i < MoveToTutorial2.Length; i++)
            {
                if (MoveToTutorial2[i])
                    MoveToTutorial2[i].SetActive(true);
            }

            NextStage();
        }
    }

    private void State_MoveTo2()
    {
        // 2ndPOINT MoveTo
        if (MoveToTutorialTrigger2.passed)
        {
            for (int i = 0; i < MoveToTutorial2.Length; i++)
            {
                if (MoveToTutorial2[i])
                    MoveToTutorial2[i].SetActive(false);
            }
            for (int i = 0; i < MoveToTutorialObjs2.Length; i++)
            {
                if (MoveToTutorialObjs2[i])
                    Destroy(MoveToTutorialObjs2[i]);
            }

            for (int i = 0; i < ShootTutorial3.Length; i++)
            {
                if (ShootTutorial3[i])
                    ShootTutorial3[i].SetActive(true);
            }
            NextStage();
        }
    }

    private void State_Shoot3()
    {
        // reg turrets shoot
        if (EnemiesDied3())
        {
            for (int i = 0; i < ShootTutorial3.Length; i++)
            {
                if (ShootTutorial3[i])
                    ShootTutorial3[i].SetActive(false);
            }
            for (int i = 0; i < ShootTutorialObjs3.Length; i++)
            {
                if (ShootTutorialObjs3[i])
                    Destroy(ShootTutorialObjs3[i]);
            }

            // Unlock Thingy Locks
            for (int i = 0; i < UnlockTutorial.Length; i++)
            {
                if (UnlockTutorial[i])
                    UnlockTutorial[i].SetActive(true);
            }

            // The animation is optional, and the null check lets the stage advance without one.
            if (Unlockanim)
                Unlockanim.Play();
            NextStage();
        }
    }

    private void State_Unlock()
    {
        // Locks destroyed
        if (LocksDied())
        {
            for (int i = 0; i < UnlockTutorial.Length; i++)
            {
                if (UnlockTutorial[i])
                    UnlockTutorial[i].SetActive(false);
            }
            for (int i = 0; i < UnlockTutorialObjs.Length; i++)
            {
                if (UnlockTutorialObjs[i])
                    Destroy(UnlockTutorialObjs[i]);
            }

            for (int i = 0; i < MoveToTutorial3.Length; i++)
            {
                if (MoveToTutorial3[i])
                    MoveToTutorial3[i].SetActive(true);
            }
            NextStage();


        }
    }
    private void State_MoveTo3()
    {
        // movetopoint3
        if (MoveToTutorialTrigger3.passed)
        {
            for (int i = 0; i < MoveToTutorial3.Length; i++)
            {
                if (MoveToTutorial3[i])
                    MoveToTutorial3[i].SetActive(false);
            }
            for (int i = 0; i < MoveToTutorialObjs3.Length; i++)
            {
                if (MoveToTutorialObjs3[i])
                    Destroy(MoveToTutorialObjs3[i]);
            }
            for (int i = 0; i < BreakTutorial.Length; i++)
            {
                if (BreakTutorial[i])
                    BreakTutorial[i].SetActive(true);
            }
            NextStage();
        }
    }
    private void State_Break()
    {
        // items broke
        if (ItemBroken())
        {
            for (int i = 0; i < BreakTutorial.Length; i++)
            {
                if (BreakTutorial[i])
                    BreakTutorial[i].SetActive(false);
            }
            for (int i = 0; i < BreakTutorialObjs.Length; i++)
            {
                if (BreakTutorialObjs[i])
                    Destroy(BreakTutorialObjs[i]);
            }

            for (int i = 0; i < CrouchTutorial.Length; i++)
            {
                if (CrouchTutorial[i])
                    CrouchTutorial[i].SetActive(true);
            }
            // The crouch button is fetched from UIManager at this point and made visible, so the
            // crouch control appears only after the Break stage ends. State_ShootBoss depends on
            // this assignment.
            CrouchTutorialObj = Locator.Get<UIManager>().crouchButton;
            CrouchTutorialObj.SetActive(true);
            NextStage();
        }
    }
    private void State_Crouch()
    {
        // crouch button pressed
        FPSRigidBodyWalker playerz = Locator.Get<FPSRigidBodyWalker>();
        // The walker is looked up again at every check, and the stage passes on the first check
        // where crouched is true. This stage has no objects to destroy.
        if (playerz.crouched)
        {
            for (int i = 0; i < CrouchTutorial.Length; i++)
            {
                if (CrouchTutorial[i])
                    CrouchTutorial[i].SetActive(false);
            }

            for (int i = 0; i < MoveToTutorialCrawl.Length; i++)
            {
                if (MoveToTutorialCrawl[i])
                    MoveToTutorialCrawl[i].SetActive(true);
            }
            NextStage();
        }
    }
    private void State_MoveToCrawl()
    {
        // movetocrawlpoint
        if (MoveToTutorialTriggerCrawl.passed)
        {
            for (int i = 0; i < MoveToTutorialCrawl.Length; i++)
            {
                if (MoveToTutorialCrawl[i])
                    MoveToTutorialCrawl[i].SetActive(false);
            }
            for (int i = 0; i < MoveToTutorialObjsCrawl.Length; i++)
            {
                if (MoveToTutorialObjsCrawl[i])
                    Destroy(MoveToTutorialObjsCrawl[i]);
            }

            for (int i = 0; i < ShootTutorialCore.Length; i++)
            {
                if (ShootTutorialCore[i])
                    ShootTutorialCore[i].SetActive(true);
            }
            NextStage();
        }
    }
    private void State_ShootCore()
    {
        // core turrets shoot
        if (EnemiesDiedCore())
        {
            for (int i = 0; i < ShootTutorialCore.Length; i++)
            {
                if (ShootTutorialCore[i])
                    ShootTutorialCore[i].SetActive(false);
            }
            for (int i = 0; i < ShootTutorialObjsCore.Length; i++)
            {
                if (ShootTutorialObjsCore[i])
                    Destroy(ShootTutorialObjsCore[i]);
            }

            // Unlock Thingy Locks Core
            for (int i = 0; i < UnlockTutorial2.Length; i++)
            {
                if (UnlockTutorial2[i])
                    UnlockTutorial2[i].SetActive(true);
            }

            if (Unlockanim2)
                Unlockanim2.Play();

            NextStage();
        }
    }
    private void State_Unlock2()
    {
        // Locks destroyed Core
        if (LocksDied2())
        {
            // Color32 components range from 0 to 255, so 15, 12, 15 gives roughly 6% brightness.
            // Together with turning off directionalLight below, this darkens the scene before the
            // Vision stage.
            RenderSettings.ambientLight = new Color32(15, 12, 15, 15);
            for (int i = 0; i < UnlockTutorial2.Length; i++)
            {
                if (UnlockTutorial2[i])
                    UnlockTutorial2[i].SetActive(false);
            }
            for (int i = 0; i < UnlockTutorialObjs2.Length; i++)
            {
                if (UnlockTutorialObjs2[i])
                    Destroy(UnlockTutorialObjs2[i]);
            }

            for (int i = 0; i < VisionTutorial.Length; i++)
            {
                if (VisionTutorial[i])
                    VisionTutorial[i].SetActive(true);
            }

            // The goggles canvas comes from UIManager. Its enableNightVision component replaces
            // the inspector value of nightVision, which State_Vision reads next.
            nightVisionCanvas = Locator.Get<UIManager>().nightVisionGoggles;
            nightVisionCanvas.SetActive(true);
            nightVision = nightVisionCanvas.GetComponent<enableNightVision>();
            directionalLight.SetActive(false);


            NextStage();
        }
    }
    /// <summary>
    /// Passes once the enableNightVision component reports nightVision as true. This stage has no
    /// objects to destroy.
    /// </summary>
    private void State_Vision()
    {
        // use vision
        if (nightVision.nightVision)
        {
            for (int i = 0; i < VisionTutorial.Length; i++)
            {
                if (VisionTutorial[i])
                    VisionTutorial[i].SetActive(false);
            }

            for (int i = 0; i < MoveToTutorial4.Length; i++)
            {
                if (MoveToTutorial4[i])
                    MoveToTutorial4[i].SetActive(true);
            }
            NextStage();
        }
    }
    private void State_MoveTo4()
    {
        // movetopoint4
        if (MoveToTutorialTrigger4.passed)
        {
            for (int i = 0; i < MoveToTutorial4.Length; i++)
            {
                if (MoveToTutorial4[i])
                    MoveToTutorial4[i].SetActive(false);
            }
            for (int i = 0; i < MoveToTutorialObjs4.Length; i++)
            {
                if (MoveToTutorialObjs4[i])
                    Destroy(MoveToTutorialObjs4[i]);
            }

            for (int i = 0; i < ShootTutorial4.Length; i++)
            {
                if (ShootTutorial4[i])
                    ShootTutorial4[i].SetActive(true);
            }
            NextStage();
        }
    }
    private void State_Shoot4()
    {
        // reg turrets shoot 2
        if (EnemiesDied4())
        {
            for (int i = 0; i < ShootTutorial4.Length; i++)
            {
                if (ShootTutorial4[i])
                    ShootTutorial4[i].SetActive(false);
            }
            for (int i = 0; i < ShootTutorialObjs4.Length; i++)
            {
                if (ShootTutorialObjs4[i])
                    Destroy(ShootTutorialObjs4[i]);
            }

            for (int i = 0; i < ShootTutorialBoss.Length; i++)
            {
                if (ShootTutorialBoss[i])
                    ShootTutorialBoss[i].SetActive(true);
            }

            // Unlockanim3 is optional, and it starts as the boss stage begins.
            if (Unlockanim3)
                Unlockanim3.Play();
            NextStage();
        }
    }
    /// <summary>
    /// This is the last stage with a case, and it never calls NextStage. After the boss group dies,
    /// this body runs again at every later check, repeating the same deactivations.
    /// </summary>
    private void State_ShootBoss()
    {
        if (EnemiesDiedBoss())
        {
            for (int i = 0; i < ShootTutorialBoss.Length; i++)
            {
                if (ShootTutorialBoss[i])
                    ShootTutorialBoss[i].SetActive(false);
            }
            for (int i = 0; i < ShootTutorialObjsBoss.Length; i++)
            {
                if (ShootTutorialObjsBoss[i])
                    Destroy(ShootTutorialObjsBoss[i]);
            }
            // Disables the level ambience AudioSources and skips any unassigned entries.
            for (int i = 0; i < LevelAmbience.Length; i++)
            {
                if (LevelAmbience[i])
                    LevelAmbience[i].enabled = false;
            }
            // Both objects are assigned only in State_Break and State_Unlock2, which run earlier
            // in the sequence.
            CrouchTutorialObj.SetActive(false);
            nightVisionCanvas.SetActive(false);
        }
    }
    /// <summary>
    /// Moves to the next enum member and restarts fTimer, which delays the next stage's check by
    /// three seconds. It does not set finished.
    /// </summary>
    void NextStage()
    {
        stage++;
        fTimer = 0;
    }
}
//===============================================
//===============================================

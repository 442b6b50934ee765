/*
 * Drives a linear tutorial as a per-frame state machine over TutorialStage. Update waits for the
 * loader to close, then runs the current stage handler once fTimer reaches 3 seconds. Each handler
 * polls one completion test: the weapon's clip size, a pickup being destroyed, a group of Stats
 * reaching zero health, locks being destroyed, or a PlayerTrigger being passed. When the test
 * holds, the handler hides that stage's prompts, destroys its props, shows the next stage's
 * prompts and calls NextStage, which advances the enum and resets fTimer. The last stage,
 * ShootBoss, never calls NextStage.
 */
using UnityEngine;
using UnityEngine.UI;


public class LinearLevelManager : MonoBehaviour {

	public GameObject[] OriginalDeactivate;
	public AudioSource[] LevelAmbience;

	
	public FPSPlayer player;
	/// <summary>
	/// Each Stats array gates one shooting stage. An entry counts as dead when it is null or its
	/// Health is zero or less.
	/// </summary>
	public Stats[] enemies;
	public Stats[] enemies2;
	public Stats[] enemiesHealth;
	public Stats[] pickupSuit;
	public Stats[] pickupHealth;
	public Stats[] enemies3;
	public Stats[] enemiesBoss;

	//Tutorials
	public GameObject TutorialCanvas;
	public GameObject TutorialGun;
	public GameObject PickupTutorial;
	public TextOrImageFader MovementTutorial;
	public GameObject[] GrabWeaponTutorial;
	public GameObject[] SwitchWeaponTutorial;
	public GameObject[] PickUpAmmoTutorial;
	public GameObject ammoPickup;
	//1
	public GameObject[] ShootTutorial;
	public GameObject[] ShootTutorialObjs;
	//2
	public GameObject[] MoveToTutorial;
	public GameObject[] MoveToTutorialObjs;
	public PlayerTrigger MoveToTutorialTrigger;
	//3
	public GameObject[] ShootTutorial2;
	public GameObject[] ShootTutorialObjs2;
	//4
	public GameObject[] UnlockTutorial;
	public Animation Unlockanim;
	public GameObject[] UnlockTutorialObjs;
	//5
	public GameObject[] MoveToTutorial2;
	public GameObject[] MoveToTutorialObjs2;
	public PlayerTrigger MoveToTutorialTrigger2;
	//6
	public GameObject[] ShootTutorialHealth;
	public GameObject[] ShootTutorialObjsHealth;
	//7
	public GameObject[] PickupSuitTutorial;
	public GameObject[] PickupSuitObjs;
	public GameObject suitPickup;
	//8
	public GameObject[] PickupHealthTutorial;
	public GameObject[] PickupHealthObjs;
	public GameObject healthPickup;
	//9
	public GameObject[] MoveToTutorial3;
	public GameObject[] MoveToTutorialObjs3;
	public PlayerTrigger MoveToTutorialTrigger3;
	//10
	public GameObject[] ShootTutorial3;
	public GameObject[] ShootTutorialObjs3;
	//11
	public GameObject[] MoveToTutorial4;
	public GameObject[] MoveToTutorialObjs4;
	public PlayerTrigger MoveToTutorialTrigger4;
	//12
	public GameObject[] ShootTutorialBoss;
	public GameObject[] ShootTutorialObjsBoss;
	public Image EndTutorialObj;

	/// <summary>
	/// NextStage uses stage++, so this declaration order is the play order. Reordering or inserting
	/// members changes which handler runs next.
	/// </summary>
	public enum TutorialStage
	{
		Pickup,
		PickupAmmo,
		Shoot,
		MoveTo,
		Shoot2,
		Unlock,
		MoveTo2,
		ShootHealth,
		PickupHealth,
		MoveTo3,
		Shoot3,
		MoveTo4,
		ShootBoss,
		Finished
	};

	private TutorialStage stage = TutorialStage.Pickup;

	private Vector3 originalrot;
	private Vector3 originalpos;

	/// <summary>
	/// Seconds since the level became playable or since the last NextStage, capped at 3.5 in
	/// Update.
	/// </summary>
	private float fTimer;
	private bool bSavedRotation;

	[HideInInspector]
	public bool finished;

	private bool bFlag1 = false;

	private UIManager UI;
	private UIGamePlay gameplay;
	private UIInformationManager infomngr;

	private PlayerWeapons playerWeap;
	private int curWeap;
    
    /// <summary>
    /// Registering in Awake makes this manager available to Locator.Get calls made in other
    /// components' Start, which Unity runs after every Awake.
    /// </summary>
    void Awake()
    {
        Locator.Add(this, true);
    }

	// Use this for initialization
	void Start () {
		UI = Locator.Get<UIManager> ();
		gameplay = Locator.Get<UIGamePlay> ();
		player = Locator.Get<FPSPlayer> ();
		infomngr = UIInformationManager.Instance;
		playerWeap = Locator.Get<PlayerWeapons> ();
		TutorialCanvas.SetActive (true);
		PickupTutorial.SetActive (true);
		// Hides the parent of the enemy counter text while the tutorial runs. OnDisable shows it
		// again.
		infomngr.m_EnemyText.transform.parent.gameObject.SetActive (false);
	}

	void OnDisable()
	{
		infomngr.m_EnemyText.transform.parent.gameObject.SetActive (true);
	}

	/// <summary>
	/// An empty array returns true at once, so its stage passes on the first check after the delay.
	/// The other Enemies* methods share this logic.
	/// </summary>
	bool EnemiesDied()
	{
			for (int i = 0; i < enemies.Length; i++) {
				if (null != enemies [i] && 0f < enemies [i].Health) {
					return false;
				}
		}
		return true;
	}

	/// <summary>
	/// Unity's bool conversion is false for destroyed objects, so this returns true once every lock
	/// is destroyed or the slot is empty.
	/// </summary>
	bool LocksDied()
	{
		for (int i = 0; i<UnlockTutorialObjs.Length;i++)
		{
			if (UnlockTutorialObjs[i])
			{
				return false;
			}
		}
		return true;
	}

	bool EnemiesDied2()
	{
		for (int i = 0; i < enemies2.Length; i++) {
			if (null != enemies2 [i] && 0f < enemies2 [i].Health) {
				return false;
			}
		}
		return true;
	}

	bool EnemiesDiedHealth()
	{
		for (int i = 0; i < enemiesHealth.Length; i++) {
			if (null != enemiesHealth [i] && 0f < enemiesHealth [i].Health) {
				return false;
			}
		}
		return true;
	}

	bool EnemiesDied3()
	{
		for (int i = 0; i < enemies3.Length; i++) {
			if (null != enemies3 [i] && 0f < enemies3 [i].Health) {
				return false;
			}
		}
		return true;
	}

	bool EnemiesDiedBoss()
	{
		for (int i = 0; i < enemiesBoss.Length; i++) {
			if (null != enemiesBoss [i] && 0f < enemiesBoss [i].Health) {
				return false;
			}
		}
		return true;
	}

	// Update is called once per frame
	void Update () {

		// Nothing advances while the loader is visible. After it closes, the gameplay UI is
		// re-activated every frame.
		if (UI && UI.Loader) {
			if (UI.Loader.gameObject.activeSelf) return;	//Loading not complete
			else gameplay.gameObject.SetActive(true);    //To Prevent UI Load Error
		}

		// Capping fTimer stops it growing without bound. After a reset, about 3 seconds pass
		// before the next check. At 60 fps that is about 180 frames.
		fTimer = Mathf.Min (fTimer + Time.deltaTime, 3.5f);

		// Runs only once, at 2 seconds: bSavedRotation is never cleared, including by NextStage.
		if (fTimer >= 2f && !bSavedRotation) {

			bSavedRotation = true;
			originalrot = player.transform.rotation.eulerAngles;

		}

		// Stage handlers run only after this 3-second gate, so every transition is followed by a
		// pause before the next test.
		if (fTimer >= 3f) {
			StateMachine ();
		}

	}

	void StateMachine()
	{
		switch (stage) {

		case TutorialStage.Pickup:
			State_Pickup ();
			break;

		case TutorialStage.PickupAmmo:
			State_PickUpAmmo ();
			break;

		case TutorialStage.Shoot:
			State_Shoot ();
			break;

		case TutorialStage.MoveTo:
			State_MoveTo ();
			break;

		case TutorialStage.Shoot2:
			State_Shoot2 ();
			break;

		case TutorialStage.Unlock:
			State_Unlock ();
			break;

		case TutorialStage.MoveTo2:
			State_MoveTo2 ();
			break;

		case TutorialStage.ShootHealth:
			State_ShootHealth ();
			break;

		case TutorialStage.PickupHealth:
			State_PickupHealth ();
			break;

		case TutorialStage.MoveTo3:
			State_MoveTo3 ();
			break;

		case TutorialStage.Shoot3:
			State_Shoot3 ();
			break;

		case TutorialStage.MoveTo4:
			State_MoveTo4 ();
			break;

		case TutorialStage.ShootBoss:
			State_ShootBoss ();
			break;

		default:
			break;

		}	
	}

	void State_Pickup()
	{
		// The stage passes once the player's current weapon reports more than one bullet per clip.
		if (player.WeaponBehaviorComponent.bulletsPerClip > 1) {

			for(int i = 0; i < GrabWeaponTutorial.Length; i++ )
			{
				if (GrabWeaponTutorial [i])
					GrabWeaponTutorial [i].SetActive (false);
			}

			if (TutorialGun)
				Destroy (TutorialGun);

			if (TutorialCanvas)
				TutorialCanvas.SetActive (false);

			if (PickupTutorial)
				PickupTutorial.SetActive (false);

			for (int i = 0; i < PickUpAmmoTutorial.Length; i++) {
				if (PickUpAmmoTutorial [i])
					PickUpAmmoTutorial [i].SetActive (true);
			}

			if (ammoPickup)
				ammoPickup.SetActive (true);
			
			NextStage ();
		}
	}

	void State_PickUpAmmo()
	{
		// This is true when ammoPickup was destroyed or left unassigned; both advance the stage.
		if (!ammoPickup) 
		{
			//PickupStatus
			for (int i = 0; i < PickUpAmmoTutorial.Length; i++) {
				if (PickUpAmmoTutorial [i])
					PickUpAmmoTutorial [i].SetActive (false);
			}

			//ShootEnemy1Status
			for (int i = 0; i < ShootTutorial.Length; i++) {
				if (ShootTutorial [i])
					ShootTutorial [i].SetActive (true);
			}

			NextStage ();
		}
	}

	void State_Shoot()
	{
		if (EnemiesDied()) {
					
			for (int i = 0; i < ShootTutorial.Length; i++) {
				if (ShootTutorial[i])
					ShootTutorial[i].SetActive (false);
			}

			for (int i = 0; i < ShootTutorialObjs.Length; i++) {
				if (ShootTutorialObjs[i])
					Destroy(ShootTutorialObjs[i]);
			}
			
			for (int i = 0; i < MoveToTutorial.Length; i++) {
				if (MoveToTutorial[i])
					MoveToTutorial[i].SetActive (true);
			}

			NextStage ();

			// Runs after NextStage, once, when the first enemy group dies.
			gameplay.fireButtonImage.color = Color.white;

		}
	}

	void State_MoveTo()
	{
		// The trigger is only polled; this code never resets passed.
		if (MoveToTutorialTrigger.passed) {
			
			for (int i = 0; i < MoveToTutorial.Length; i++) {
				if (MoveToTutorial[i])
					MoveToTutorial[i].SetActive (false);
			}

			for (int i = 0; i < MoveToTutorialObjs.Length; i++) {
				if (MoveToTutorialObjs[i])
					Destroy(MoveToTutorialObjs[i]);
			}

			for (int i = 0; i < ShootTutorial2.Length; i++) {
				if (ShootTutorial2[i])
					ShootTutorial2[i].SetActive (true);
			}

			NextStage ();

		}
	}

	void State_Shoot2()
	{
		if (EnemiesDied2()) {

			for (int i = 0; i < ShootTutorial2.Length; i++) {
				if (ShootTutorial2[i])
					ShootTutorial2[i].SetActive (false);
			}

			for (int i = 0; i < ShootTutorialObjs2.Length; i++) {
				if (ShootTutorialObjs2[i])
					Destroy(ShootTutorialObjs2[i]);
			}

			for (int i = 0; i < UnlockTutorial.Length; i++) {
				if (UnlockTutorial[i])
					UnlockTutorial[i].SetActive (true);
			}

			// The lock animation starts in the same frame that the unlock prompts appear.
			if (Unlockanim)
				Unlockanim.Play ();

			NextStage ();
		}

	}

	void State_Unlock()
	{
		if (LocksDied()) {

			for (int i = 0; i < UnlockTutorial.Length; i++) {
				if (UnlockTutorial[i])
					UnlockTutorial[i].SetActive (false);
			}

			for (int i = 0; i < UnlockTutorialObjs.Length; i++) {
				if (UnlockTutorialObjs[i])
					Destroy(UnlockTutorialObjs[i]);
			}

			for (int i = 0; i < MoveToTutorial2.Length; i++) {
				if (MoveToTutorial2[i])
					MoveToTutorial2[i].SetActive (true);
			}

			NextStage ();
		}
	}

	void State_MoveTo2()
	{
		if (MoveToTutorialTrigger2.passed) {

			for (int i = 0; i < MoveToTutorial2.Length; i++) {
				if (MoveToTutorial2[i])
					MoveToTutorial2[i].SetActive (false);
			}

			for (int i = 0; i < MoveToTutorialObjs2.Length; i++) {
				if (MoveToTutorialObjs2[i])
					Destroy(MoveToTutorialObjs2[i]);
			}

			for (int i = 0; i < ShootTutorialHealth.Length; i++) {
				if (ShootTutorialHealth[i])
					ShootTutorialHealth[i].SetActive (true);
			}

			NextStage ();

		}
	}

	void State_ShootHealth()
	{
		if (EnemiesDiedHealth()) {

			for (int i = 0; i < ShootTutorialHealth.Length; i++) {
				if (ShootTutorialHealth[i])
					ShootTutorialHealth[i].SetActive (false);
			}

			for (int i = 0; i < ShootTutorialObjsHealth.Length; i++) {
				if (ShootTutorialObjsHealth[i])
					Destroy(ShootTutorialObjsHealth[i]);
			}

			for (int i = 0; i < PickupHealthTutorial.Length; i++) {
				if (PickupHealthTutorial[i])
					PickupHealthTutorial[i].SetActive (true);
			}

			NextStage ();
		}
	}

	void State_PickupHealth()
	{
		// As with ammo, the stage advances when healthPickup is destroyed or left unassigned.
		if (!healthPickup) {

			for (int i = 0; i < PickupHealthTutorial.Length; i++) {
				if (PickupHealthTutorial[i])
					PickupHealthTutorial[i].SetActive (false);
			}

			for (int i = 0; i < PickupHealthObjs.Length; i++) {
				if (PickupHealthObjs[i])
					Destroy(PickupHealthObjs[i]);
			}

			for (int i = 0; i < MoveToTutorial3.Length; i++) {
				if (MoveToTutorial3[i])
					MoveToTutorial3[i].SetActive (true);
			}

			NextStage ();
		}
	}

	void State_MoveTo3()
	{
		if (MoveToTutorialTrigger3.passed) {

			for (int i = 0; i < MoveToTutorial3.Length; i++) {
				if (MoveToTutorial3[i])
					MoveToTutorial3[i].SetActive (false);
			}

			for (int i = 0; i < MoveToTutorialObjs3.Length; i++) {
				if (MoveToTutorialObjs3[i])
					Destroy(MoveToTutorialObjs3[i]);
			}

			for (int i = 0; i < ShootTutorial3.Length; i++) {
				if (ShootTutorial3[i])
					ShootTutorial3[i].SetActive (true);
			}

			NextStage ();

		}
	}

	void State_Shoot3()
	{
		if (EnemiesDied3()) {

			for (int i = 0; i < ShootTutorial3.Length; i++) {
				if (ShootTutorial3[i])
					ShootTutorial3[i].SetActive (false);
			}

			for (int i = 0; i < ShootTutorialObjs3.Length; i++) {
				if (ShootTutorialObjs3[i])
					Destroy(ShootTutorialObjs3[i]);
			}

			for (int i = 0; i < MoveToTutorial4.Length; i++) {
				if (MoveToTutorial4[i])
					MoveToTutorial4[i].SetActive (true);
			}

			NextStage ();

		}
	}

	void State_MoveTo4()
	{
		if (MoveToTutorialTrigger4.passed) {

			for (int i = 0; i < MoveToTutorial4.Length; i++) {
				if (MoveToTutorial4[i])
					MoveToTutorial4[i].SetActive (false);
			}

			for (int i = 0; i < MoveToTutorialObjs4.Length; i++) {
				if (MoveToTutorialObjs4[i])
					Destroy(MoveToTutorialObjs4[i]);
			}

			for (int i = 0; i < ShootTutorialBoss.Length; i++) {
				if (ShootTutorialBoss[i])
					ShootTutorialBoss[i].SetActive (true);
			}

			NextStage ();

		}
	}

	/// <summary>
	/// Because this handler never calls NextStage, stage stays at ShootBoss. Once the boss group is
	/// dead, the cleanup below runs again every frame, and its null checks skip objects already
	/// destroyed.
	/// </summary>
	void State_ShootBoss()
	{
		if (EnemiesDiedBoss()) {

			for (int i = 0; i < ShootTutorialBoss.Length; i++) {
				if (ShootTutorialBoss[i])
					ShootTutorialBoss[i].SetActive (false);
			}

			for (int i = 0; i < ShootTutorialObjsBoss.Length; i++) {
				if (ShootTutorialObjsBoss[i])
					Destroy(ShootTutorialObjsBoss[i]);
			}

			// Disables the AudioSource components rather than destroying them, so the ambience
			// objects stay in the scene.
			for (int i = 0; i < LevelAmbience.Length; i++) {
				if (LevelAmbience [i])
					LevelAmbience [i].enabled = false;
			}
		}
	}

	/// <summary>
	/// Resetting fTimer here restarts the 3-second wait in Update before the new stage is tested.
	/// </summary>
	void NextStage()
	{
		stage++;
		fTimer = 0f;
	}


}

/*
 * Collects one level's play statistics as strings and submits them in one POST to the form at
 * BASE_URL. SetData stores the values, together with the app identifier, version and
 * ReadLoadBVC.BVC, and then calls Send; pressing U also calls Send with whatever is stored. Send
 * starts a Post coroutine only while onlyOnce is true and clears it, and Update sets it again a
 * little over two seconds later, so calls in between are dropped. Post maps each value to a fixed
 * form entry id.
 */
using UnityEngine;
using System.Collections;

public class SendToGoogle : MonoBehaviour {
   
	/// <summary>
	/// Every field starts as "no data", so a Send before any SetData posts that text.
	/// </summary>
	string Name = "no data";
	string Version = "no data";
	string BVC = "no data";
	string Level = "no data";
	string TimeToFinishLevel = "no data";
	string AmmoWatches = "no data";
	string DeathWatches = "no data";
	string WeaponsPicked = "no data"; 
	string AmmosPicked = "no data";
	string HealthsPicked = "no data"; 
	string ShotsFired = "no data";
	string Accuracy = "no data"; 
	string AverageDieTime = "no data";
	string LowDieTime = "no data";
	string DeathTimeArray = "no data";
	string DeathPlacesArray = "no data";
	string AverageAmmoTime = "no data";
	string LowAmmoTime = "no data";
	string AmmoPlaceLow = "no data";
	string AmmoPlacesArray = "no data";
	string DistanceBtwDeathsArray = "no data";
	string DistanceBtwAmmoArray = "no data";
	string MapURL = "no data";
	string realAccuracy_s = "no data";
	/// <summary>
	/// Gate for Send: true means a post may start; Update sets it back to true about two seconds
	/// after Send clears it.
	/// </summary>
	[SerializeField]
	bool onlyOnce = true;
	[SerializeField]
	private string BASE_URL = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/formResponse";
    
	public static SendToGoogle Instance;

	float timer;

	void Awake ()
	{
		// A second instance leaves Instance pointing at the first and is not destroyed.
		if (Instance) {
		} 
		else {
			Instance = this;
		}
	}

	void Update ()
	{
		if (!onlyOnce) {
			// Counts only while sending is blocked; at 60 fps roughly 120 frames pass before timer
			// exceeds 2.
			timer += Time.deltaTime;
			if (timer > 2) {
				timer = 0;
				onlyOnce = true;
			}
		}
		// Re-sends the stored values, under the same onlyOnce gate.
		if (Input.GetKeyDown (KeyCode.U)) {
			
			Debug.LogFormat ("<color=blue>Sending data to google</color>");
			Send ();
		}

	}

	public void SetData (string level_G, string timeLog_G, string AmmoWatchesLog_G, string DeathWatchesLog_G, 
                              string WeaponsPickedLog_G, string AmmosPickedLog_G, string HealthsPickedLog_G,            
	                          string ShotsFiredLog_G, string AccuracyLog_G, string AverageDieTimeLog_G, string LowDieTimeLog_G, 
	                         string deathTimeArray_G, string deathPlacesString_G, string AverageAmmoTimeLog_G, 
	                           string LowAmmoTimeLog_G, string AmmoPlaceLowLog_G, string ammoPlacesString_G, string DistanceBtwDeaths_G, 
							string DistanceBtwAmmo_G, string MapFullURL_G,string realAccuracy_G)
	{

		// Name, version and BVC come from the app and ReadLoadBVC, not from the caller.
		Name = Application.identifier;
		Version = Application.version;
		BVC = ReadLoadBVC.BVC;	
		Level = level_G;
		TimeToFinishLevel = timeLog_G;
		AmmoWatches = AmmoWatchesLog_G;
		DeathWatches = DeathWatchesLog_G; 
		WeaponsPicked = WeaponsPickedLog_G;
		AmmosPicked = AmmosPickedLog_G;
		HealthsPicked = HealthsPickedLog_G;
		ShotsFired = ShotsFiredLog_G;
		Accuracy = AccuracyLog_G;
		AverageDieTime = AverageDieTimeLog_G;
		LowDieTime = LowDieTimeLog_G; 
		DeathTimeArray = deathTimeArray_G; 
		DeathPlacesArray = deathPlacesString_G;
		AverageAmmoTime = AverageAmmoTimeLog_G;
		LowAmmoTime = LowAmmoTimeLog_G;
		AmmoPlaceLow = AmmoPlaceLowLog_G;
		AmmoPlacesArray = ammoPlacesString_G;
		DistanceBtwDeathsArray = DistanceBtwDeaths_G;
		DistanceBtwAmmoArray = DistanceBtwAmmo_G;
		MapURL = MapFullURL_G;
		realAccuracy_s = realAccuracy_G;
		// Each SetData call posts at once unless a post started within the last two seconds.
		Send ();
	}

	public void Send ()
	{
		if (onlyOnce) {
			
			onlyOnce = false;
			// Passing the fields as arguments fixes the values sent, even if SetData changes the
			// fields later.
			StartCoroutine (Post (Name, Version, BVC, Level, TimeToFinishLevel, AmmoWatches, DeathWatches,
				WeaponsPicked, AmmosPicked, HealthsPicked, ShotsFired, Accuracy, AverageDieTime, LowDieTime,
				DeathTimeArray, DeathPlacesArray, AverageAmmoTime, LowAmmoTime, AmmoPlaceLow,
				AmmoPlacesArray, DistanceBtwDeathsArray, DistanceBtwAmmoArray, MapURL, realAccuracy_s));
		}
	}

	IEnumerator Post (string name, string version, string bvc, string level, string timeLog,
                          string AmmoWatchesLog, string DeathWatchesLog,string WeaponsPickedLog, string AmmosPickedLog,
	               string HealthsPickedLog, string ShotsFiredLog, string AccuracyLog, string AverageDieTimeLog,
	                     string LowDieTimeLog, string deathTimeArray, string deathPlacesString, string AverageAmmoTimeLog,
	               string LowAmmoTimeLog, string AmmoPlaceLowLog, string ammoPlacesString, string DistanceBtwDeaths,
		string DistanceBtwAmmo, string MapURL, string RealAccuracy)
	{
		WWWForm form = new WWWForm ();
		// Field order follows the parameter order; each entry id ties one value to one field of
		// the form.
		form.AddField ("entry.643253983", name);
		form.AddField ("entry.1536995864", version);
		form.AddField ("entry.728566669", bvc);
		form.AddField ("entry.1891192937", level);
		form.AddField ("entry.273792491", timeLog);		
		form.AddField ("entry.940789225", AmmoWatchesLog);
		form.AddField ("entry.1285771376", DeathWatchesLog);
		form.AddField ("entry.1112704049", WeaponsPickedLog);
		form.AddField ("entry.751195323", AmmosPickedLog);
		form.AddField ("entry.1485494873", HealthsPickedLog);
		form.AddField ("entry.1709031375", ShotsFiredLog);
		form.AddField ("entry.464646996", AccuracyLog);
		form.AddField ("entry.1428747630", AverageDieTimeLog);
		form.AddField ("entry.48208257", LowDieTimeLog);
		form.AddField ("entry.149706360", deathTimeArray);
		form.AddField ("entry.1962661042", deathPlacesString);
		form.AddField ("entry.260279047", AverageAmmoTimeLog);
		form.AddField ("entry.1016256643", LowAmmoTimeLog);
		form.AddField ("entry.611810427", AmmoPlaceLowLog);
		form.AddField ("entry.2089447108", ammoPlacesString);
		form.AddField ("entry.1097706292", DistanceBtwDeaths);
		form.AddField ("entry.1118889163", DistanceBtwAmmo);
		form.AddField ("entry.1043418432", MapURL);
		form.AddField ("entry.1856912743", RealAccuracy);

		// Handing WWW the encoded form bytes makes the request a POST.
		byte[] rawData = form.data;
		WWW www = new WWW (BASE_URL, rawData);
		// Logged as soon as the request starts, before any reply arrives.
		Debug.LogFormat ("<color=green>Data sent to google</color>");

		yield return www;
	}


}

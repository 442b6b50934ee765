/*
 * Runs a ten-wave horde mode. A countdown coroutine starts each wave. A spawn coroutine then
 * creates random enemies for that wave at a fixed interval until the wave's quota is met. A
 * polling coroutine ends the wave once no listed enemies or helicopters remain and the quota has
 * been spawned. Between waves it shows an end banner, waits, and restarts the countdown; after the
 * tenth wave it stops the coroutines, sends completion analytics and opens the result screen.
 * Start hides several gameplay buttons and OnDisable shows them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using OffScreenStuff;
using UnityEngine.Analytics;

public class ABTest_HordeModeManager : MonoBehaviour
{
    /// <summary>
    /// Start replaces this with a by-name lookup, so the inspector value is not what is used at
    /// runtime; the same holds for radarPanel and enemyCounterTxt.
    /// </summary>
    [SerializeField]
    GameObject hordePanel;

    [Header ("Scripts and objects")]
    [SerializeField]
    private GameObject enemyManagerObject;

    [SerializeField]
    GameObject radarPanel;

    [SerializeField]
    GameObject uiResultScreen;

    [Header ("UI elements")]
    [SerializeField]
    private Text enemyCounterTxt;

    [SerializeField]
    Text waveNumberTxt;

    [SerializeField]
    Text endWaveTxt;

    [SerializeField]
    Text waveTimerTxt;
    /// <summary>
    /// Outside scenes whose name contains Horde_Woods, Start overwrites these references with the
    /// ones held by UIGamePlay and hides or shows them, and OnDisable reverses that.
    /// </summary>
    public GameObject runButton;
    public GameObject staminaButton;
    public GameObject jumputton;
    public GameObject zoomButton1;
    public GameObject zoomButton2;
    public GameObject weaponswap1;
    public GameObject weaponswap2;
    public GameObject strafearrows;
    public UIGamePlay UIMan;

    [Header ("Waves")]
    [SerializeField]
    private Transform[] spawnPoints;

    /// <summary>
    /// Indexed by the zero-based currentWave, which runs 0 to 9, so this array and
    /// wavesNumberOfTotalEnemies need at least ten entries. The value is the seconds between spawns
    /// and also sets EnemyCounter's polling interval.
    /// </summary>
    [SerializeField]
    private float[] wavesSpawnRate;

    /// <summary>
    /// Spawn quota per wave; a wave cannot end until currentSpawnIndex reaches it.
    /// </summary>
    [SerializeField]
    private int[] wavesNumberOfTotalEnemies;

    /// <summary>
    /// Seconds between the end-of-wave banner and the next wave's countdown.
    /// </summary>
    [SerializeField]
    private float timeToWaitBetweenWaves;

    [Header ("Objects")]
    [SerializeField]
    private Transform[] objectsSpawnPoints;

    /// <summary>
    /// Seconds between pickup rolls in SpawnObjects.
    /// </summary>
    [SerializeField]
    private float objectSpawnRate;

    [SerializeField]
    private GameObject healthPack;

    [SerializeField]
    private GameObject[] weaponsList;

    /// <summary>
    /// Each wave array needs at least one prefab, since GetCorrectEnemy picks from it by random
    /// index.
    /// </summary>
    [Header ("Wave 1")]
    [SerializeField]
    private GameObject[] wave1Enemies;

    [Header ("Wave 2")]
    [SerializeField]
    private GameObject[] wave2Enemies;

    [Header ("Wave 3")]
    [SerializeField]
    private GameObject[] wave3Enemies;

    [Header ("Wave 4")]
    [SerializeField]
    private GameObject[] wave4Enemies;

    [Header ("Wave 5")]
    [SerializeField]
    private GameObject[] wave5Enemies;

    [Header ("Wave 6")]
    [SerializeField]
    private GameObject[] wave6Enemies;

    [Header ("Wave 7")]
    [SerializeField]
    private GameObject[] wave7Enemies;

    [Header ("Wave 8")]
    [SerializeField]
    private GameObject[] wave8Enemies;

    [Header ("Wave 9")]
    [SerializeField]
    private GameObject[] wave9Enemies;

    [Header ("Wave 10")]
    [SerializeField]
    private GameObject[] wave10Enemies;

    /// <summary>
    /// Zero-based wave index: 0 is shown as wave 1 and 9 is the last wave.
    /// </summary>
    [SerializeField]
    int currentWave;

    /// <summary>
    /// Enemies spawned in the current wave, helicopters included. SpawnController compares it with
    /// the quota, and it is reset when a new wave begins.
    /// </summary>
    int enemyCounter;
    /// <summary>
    /// Helicopters spawned. They stay out of the enemy manager's list, so EnemyCounter separately
    /// waits for this to be zero before ending a wave. This class only ever increments it.
    /// </summary>
    public int otherEnemyCounter;

    private EnemyManager enemyManager;
    private BaseEnemy baseEnemy;
    private Animator hordePanelAnim;

    /// <summary>
    /// Cleared only when the last wave ends; that stops levelTimer and makes OnDestroy skip its
    /// not-completed event.
    /// </summary>
    [SerializeField][ReadOnly]
    private bool isLevelTimeRunning;

    [SerializeField][ReadOnly]
    private float levelTimer;

    [SerializeField]
    public bool isSpecialShot;

    /// <summary>
    /// Counts spawns in the current wave in step with enemyCounter. It is incremented before each
    /// SpawnEnemy call and reset to 0 after the end-of-wave wait.
    /// </summary>
    [SerializeField][ReadOnly]
    private int currentSpawnIndex;

    private OffScreenIndicator OffScreenScript;

    void Start()
    {
        currentWave = 0;
        enemyCounter = 0;

        enemyManager = enemyManagerObject.GetComponent<EnemyManager>();

        // The indicator lookup is skipped in Sniper scenes; SpawnEnemy retries it lazily.
        if(!SceneManagement.Name.Contains("Sniper"))
        {
            OffScreenScript = FindObjectOfType<OffScreenIndicator>();
        }

        isLevelTimeRunning = true;
        hordePanel = FindObject("horde_wave_panel");
        hordePanelAnim = hordePanel.GetComponent<Animator>();
        hordePanel.SetActive(true);
        radarPanel = FindObject("radar_panel");

        // The Horde_Woods check here matches the one in OnDisable, so the buttons are only
        // restored where they were hidden.
        if (!SceneManagement.Name.Contains("Horde_Woods"))
        {
            UIMan = Locator.Get<UIGamePlay>();

            runButton = UIMan.runButton;
            staminaButton = UIMan.staminaButton;
            jumputton = UIMan.jumputton;
            weaponswap1 = UIMan.weaponswap1;
            weaponswap2 = UIMan.weaponswap2;
            zoomButton1 = UIMan.zoomButton1;
            zoomButton2 = UIMan.zoomButton2;
            strafearrows = UIMan.strafearrows;

            runButton.SetActive(false);
            staminaButton.SetActive(false);
            jumputton.SetActive(false);
            weaponswap1.SetActive(false);
            weaponswap2.SetActive(false);
            zoomButton1.SetActive(false);

            // Zoom button 2 is shown everywhere except vehicle scenes, which get the strafe arrows
            // and the aim crosshair instead.
            if (!SceneManagement.Name.Contains("Vehicle"))
            {
                zoomButton2.SetActive(true);
            }

            if(SceneManagement.Name.Contains("Vehicle"))
            {
                strafearrows.SetActive(true);
                UIMan.crosshairsAim.SetActive(true);
            }
        }


        enemyCounterTxt = FindObject("enemy_counter_text").GetComponent<Text>();

        radarPanel.SetActive(false);

        enemyCounterTxt.text = "0";

        // The first wave's countdown begins two seconds after Start, through InitialWait.
        Invoke("InitialWait", 2);
    }

    /// <summary>
    /// Scans every loaded Transform, including those on inactive objects that GameObject.Find would
    /// skip, and returns the first exact name match or null. The whole list is walked on each call,
    /// so callers keep the result in a field.
    /// </summary>
    GameObject FindObject(string name)
    {
        Transform[] trs = Resources.FindObjectsOfTypeAll<Transform>();
        Debug.LogFormat("Number of objects: {0}", trs.Length);
        for (int i = 0; i < trs.Length; i++)
        {
            if (trs[i].name == name)
            {
                Debug.LogFormat("{0} found", name);
                return trs[i].gameObject;
            }
        }
        Debug.LogFormat("{0} not found", name);
        return null;
    }

    void Update()
    {
        if (isLevelTimeRunning)
        {
            levelTimer += Time.deltaTime;
        }

        // isSpecialShot is true only while the enemy list holds exactly one entry, as left by the
        // last FindEnemies call.
        if(enemyManager.Enemies.Length == 1)
        {
            isSpecialShot = true;
        }
        else
        {
            isSpecialShot = false;
        }
    }

    /// <summary>
    /// Runs when this object is destroyed before the last wave ends. With level text "3" the event
    /// name is "Level3Not Completed".
    /// </summary>
    void OnDestroy()
    {
        // isLevelTimeRunning turns false only after the tenth wave, where the completed event is
        // sent instead, so the two events never both fire.
        if (!isLevelTimeRunning)
            return;

        // Analytics
        string LevelName = UIInformationManager.Instance.m_LevelText.text;
        string EventName = "Level" + LevelName + "Not Completed";

        Dictionary<string, object> eventParameters = new Dictionary<string, object>();

        eventParameters.Add("NumberOfDeaths", AnalyticsManager.Instance.m_NumberOfDeaths);
        eventParameters.Add("NumberOfDeathWatches", AnalyticsManager.Instance.m_NumberOfDeathWatches);
        eventParameters.Add("NumberOfAmmoWatches", AnalyticsManager.Instance.m_NumberOfAmmoWatches);
        eventParameters.Add("TimeOnLevel", levelTimer);

        UnityEngine.Analytics.Analytics.CustomEvent(EventName, eventParameters);

        // These four hits share the event name as label and each carries one counter as its value.
        // Level time is truncated to whole seconds, so 83.7 becomes 83.
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("DeathVideos").SetEventAction("Deaths").SetEventLabel(EventName).SetEventValue(AnalyticsManager.Instance.m_NumberOfDeaths));
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("DeathVideos").SetEventAction("Watches").SetEventLabel(EventName).SetEventValue(AnalyticsManager.Instance.m_NumberOfDeathWatches));
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("AmmoVideos").SetEventAction("Watches").SetEventLabel(EventName).SetEventValue(AnalyticsManager.Instance.m_NumberOfAmmoWatches));
        AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("LevelTime").SetEventAction("LevelTime").SetEventLabel(EventName).SetEventValue((int)levelTimer));
        AnalyticsManager.Instance.googleAnalytics.DispatchHits();
    }

    void InitialWait()
    {
        Debug.Log("Initial wait");

        // Coroutines here are started by string name, so StopCoroutine with the same name can end
        // them later.
        StartCoroutine("Counter");
    }

    void SpawnEnemy()
    {
        GameObject newEnemy = Instantiate(GetCorrectEnemy());   //It spawns certain amount of enemy types depending on the wave that we are on using GetCorrectEnemy func

        Debug.LogFormat("enemy type: {0}", newEnemy.name);

        Vector3 enemyPosition = spawnPoints[Random.Range(0, spawnPoints.Length)].position;  //Spawns enemy in random spawn point and assign it to enemyPosition

        //Check if the enemy is a helicopter
        if (!newEnemy.name.Contains("Helicopter"))
        {
            newEnemy.transform.rotation = Quaternion.Euler(0f, 270f, 0f); //Sets spawn point rotation for new enemy

            NavMeshAgent nav = newEnemy.GetComponent<NavMeshAgent>();
            // Ground enemies are placed with NavMeshAgent.Warp, which moves the agent's navmesh
            // position along with the object.
            nav.Warp(enemyPosition); // Move the agent to a new position
            newEnemy.transform.SetParent(enemyManagerObject.transform); // Put the parent under enemymanager

            baseEnemy = newEnemy.GetComponent<Enemy>();
            baseEnemy.distance.follow = 1000;   //Sets distance follow value of new enemy to 1000 so that they follow player without stopping
            baseEnemy.distance.listen = 1000;   //Sets distance listen value of new enemy to 1000 so that they follow player's actions without stopping

            // Covers scenes where Start skipped the lookup, such as Sniper scenes.
            if(!OffScreenScript)
            {
                OffScreenScript = FindObjectOfType<OffScreenIndicator>();
            }

            if(OffScreenScript)
            {
                OffScreenScript.AddIndicator(newEnemy.transform, 0);
                Debug.Log("AddEnemyToOffScreen.......................");
            }
            
            enemyManager.FindEnemies();     //Find all enemies, put them into list updates every wave
            enemyManager.SetEnemies();      //Updates boss and enemies
        }
        else
        {
            // Helicopters skip the navmesh setup, parenting and indicator. They get a random
            // whole-number height from 0 to 7, because integer Random.Range excludes 8, and are
            // tracked through otherEnemyCounter.
            newEnemy.SetActive(true);
            enemyPosition.y = Random.Range(0, 8);
            newEnemy.transform.position = enemyPosition;

            otherEnemyCounter += 1;
        }

        enemyCounter += 1;

        // The on-screen count is the enemy manager's list length, so it leaves helicopters out.
        enemyCounterTxt.text = enemyManager.Enemies.Length.ToString();   //Updates counter in game screen
    }

    /// <summary>
    /// Maps the zero-based currentWave to its prefab array and picks one entry uniformly; integer
    /// Random.Range keeps the index within 0 to Length-1. Any index outside 0 to 9 falls back to
    /// wave 1's prefabs.
    /// </summary>
    GameObject GetCorrectEnemy()
    {
        switch (currentWave)
        {
            case 0:
                return wave1Enemies[Random.Range(0, wave1Enemies.Length)];  //If wave 1 - returns one of possible wave 1
            case 1:
                return wave2Enemies[Random.Range(0, wave2Enemies.Length)];  //If wave 2 - returns one of possible wave 2
            case 2:
                return wave3Enemies[Random.Range(0, wave3Enemies.Length)];  //If wave 3 - returns one of possible wave 3
            case 3:
                return wave4Enemies[Random.Range(0, wave4Enemies.Length)];  //If wave 4 - returns one of possible wave 4
            case 4:
                return wave5Enemies[Random.Range(0, wave5Enemies.Length)];  //If wave 5 - returns one of possible wave 5
            case 5:
                return wave6Enemies[Random.Range(0, wave6Enemies.Length)];  //If wave 6 - returns one of possible wave 6
            case 6:
                return wave7Enemies[Random.Range(0, wave7Enemies.Length)];  //If wave 7 - returns one of possible wave 7
            case 7:
                return wave8Enemies[Random.Range(0, wave8Enemies.Length)];  //If wave 8 - returns one of possible wave 8
            case 8:
                return wave9Enemies[Random.Range(0, wave9Enemies.Length)];  //If wave 9 - returns one of possible wave 9
            case 9:
                return wave10Enemies[Random.Range(0, wave10Enemies.Length)];//If wave 10 - returns one of possible wave 10
            default:
                return wave1Enemies[Random.Range(0, wave1Enemies.Length)];
        }
    }

    /// <summary>
    /// Polls for the end of the wave. The first check comes after 3 s plus one spawn interval plus
    /// 1 s, then one comes every interval plus 1 s; at a rate of 2 s that gives checks at 6 s, 9 s
    /// and 12 s. Requiring the full quota keeps a lull during spawning from ending the wave.
    /// </summary>
    IEnumerator EnemyCounter()
    {
        yield return new WaitForSeconds(3f);

        while (true)
        {
            yield return new WaitForSeconds(wavesSpawnRate[currentWave] + 1f);

            enemyManager.FindEnemies();     //Find all enemies and add them to array  

            enemyCounterTxt.text = enemyManager.Enemies.Length.ToString();

            if (enemyManager.Enemies.Length == 0 && otherEnemyCounter == 0 && currentSpawnIndex >= wavesNumberOfTotalEnemies[currentWave])
            {
                StartCoroutine("WaitForNewWave");           //starst coroutine for next wave
                // Stopping by name ends this loop at its next yield, so only one WaitForNewWave
                // starts per wave.
                StopCoroutine("EnemyCounter");              //stops coroutine for wave before new wave starts
            }
        }
    }

    /// <summary>
    /// Spawns the first enemy at once, then one per interval while enemyCounter is below the quota.
    /// A quota of 5 at 2 s spawns at 0, 2, 4, 6 and 8 s and stops at 10 s. It also starts the
    /// wave-end poller, which runs alongside it.
    /// </summary>
    IEnumerator SpawnController()
    {
        StartCoroutine("EnemyCounter");                     //Starts enemy counting coroutines

        currentSpawnIndex++;                                //First spawner

        SpawnEnemy();

        //--- Keep spawning enemies ---//

        while (true)
        {
            yield return new WaitForSeconds(wavesSpawnRate[currentWave]);

            Debug.Log("CURRENT WAVE " + currentWave);

            if (enemyCounter < wavesNumberOfTotalEnemies[currentWave])
            {
                currentSpawnIndex++;

                SpawnEnemy();
            }
            else
            {
                Debug.Log("The wave has finished spawning");

                // Stopping before starting keeps a single pickup loop across waves. The loop keeps
                // running between waves and is only stopped for good after the last wave.
                StopCoroutine("SpawnObjects");
                StartCoroutine("SpawnObjects");             //Enables objects spawning
                StopCoroutine("SpawnController");
            }
        }
    }

    /// <summary>
    /// Shows the end banner 0.3 s after triggering the panel animation and waits the inter-wave
    /// time. It then either advances to the next wave and restarts the countdown, or ends the level
    /// after wave index 9.
    /// </summary>
    IEnumerator WaitForNewWave()   // Coundown for new wave
    {
        hordePanelAnim.SetTrigger("finishWave");
        yield return new WaitForSeconds(0.3f);

        if (endWaveTxt == null)
        {
            endWaveTxt = FindObject("end_wave_text").GetComponent<Text>();
        }

        endWaveTxt.text = "End of wave " + (currentWave + 1);

        yield return new WaitForSeconds(timeToWaitBetweenWaves);

        currentSpawnIndex = 0;

        // Index 8 advances to 9, which is shown as wave 10; index 9 takes the level-end branch.
        if (currentWave < 9) //If not 10 wave start the next wave
        {
            currentWave++;

            if(FindObjectOfType<LevelAnalytics>())
            {
                LevelAnalytics analytics = FindObjectOfType<LevelAnalytics>();
                // LevelAnalytics receives the one-based number of the wave now starting.
                analytics.waves = currentWave + 1;
            }

            // Resetting here lets SpawnController count the new wave's spawns against its quota
            // from zero.
            enemyCounter = 0;

            Debug.Log("The new wave has begunnnnn");
            StartCoroutine("Counter");
            StopCoroutine("WaitForNewWave");
        }
        else //If 10 wave
        {
            Debug.Log("The game has finished");

            // Stops levelTimer and keeps OnDestroy from reporting a not-completed level.
            isLevelTimeRunning = false;

            StopCoroutine("SpawnObjects");
            StopCoroutine("SpawnController");
            StopCoroutine("EnemyCounter");

            if(ABTest_HordeModeEventRecorder.instance != null)
            {
                ABTest_HordeModeEventRecorder.instance.HordeModeFinished();
            }

            #region Analytics

            string LevelName = UIInformationManager.Instance.m_LevelText.text;
            string EventName = "Level" + LevelName + "Completed";

            Dictionary<string, object> eventParameters = new Dictionary<string, object>();

            eventParameters.Add("NumberOfDeaths", AnalyticsManager.Instance.m_NumberOfDeaths);
            eventParameters.Add("NumberOfDeathWatches", AnalyticsManager.Instance.m_NumberOfDeathWatches);
            eventParameters.Add("NumberOfAmmoWatches", AnalyticsManager.Instance.m_NumberOfAmmoWatches);
            // The time goes under TimeToFinishLevel here, whereas the not-completed event uses
            // TimeOnLevel.
            eventParameters.Add("TimeToFinishLevel", levelTimer);

            UnityEngine.Analytics.Analytics.CustomEvent(EventName, eventParameters);

            AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("DeathVideos").SetEventAction("Deaths").SetEventLabel(EventName).SetEventValue(AnalyticsManager.Instance.m_NumberOfDeaths));
            AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("DeathVideos").SetEventAction("Watches").SetEventLabel(EventName).SetEventValue(AnalyticsManager.Instance.m_NumberOfDeathWatches));
            AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("AmmoVideos").SetEventAction("Watches").SetEventLabel(EventName).SetEventValue(AnalyticsManager.Instance.m_NumberOfAmmoWatches));
            AnalyticsManager.Instance.googleAnalytics.LogEvent(new EventHitBuilder().SetEventCategory("LevelTime").SetEventAction("LevelTime").SetEventLabel(EventName).SetEventValue((int)levelTimer));
            AnalyticsManager.Instance.googleAnalytics.DispatchHits();


            if (FindObjectOfType<LevelAnalytics>())
            {
                LevelAnalytics analytics = FindObjectOfType<LevelAnalytics>();
                analytics.isLevelfinished = true;
                analytics.OnLevelCompleted();
                analytics.SendAnalytics();
            }


            #endregion

            // The result screen opens after a further three-second wait in OpenResultScreen.
            StartCoroutine("OpenResultScreen");
            StopCoroutine("WaitForNewWave");
        }
    }

    IEnumerator OpenResultScreen()
    {
        yield return new WaitForRealSeconds(3f);
        StartResultScreen();
    }

    /// <summary>
    /// Opens the result screen only when the point system reports levelcomplete. It applies the
    /// time bonus first and clears levelcomplete after opening, so a repeated call returns early.
    /// levelEndTriggered is set even when the screen does not open.
    /// </summary>
    private void StartResultScreen()
    {
        PointSystemManager pointSystemManager = Locator.Get<PointSystemManager>();
        pointSystemManager.levelEndTriggered = true;

        if (!pointSystemManager || !pointSystemManager.levelcomplete)
        {
            return;
        }


        pointSystemManager.SetTimeBonusPoints();

        ResultScreenController resultScreenController = Locator.Get<ResultScreenController>();
        if (resultScreenController == null)
        {
            return;
        }

        resultScreenController.Open();
        pointSystemManager.levelcomplete = false;
    }

    /// <summary>
    /// Every objectSpawnRate seconds it rolls 0, 1 or 2 with equal odds, giving nothing, a health
    /// pack, or a random weapon prefab at a random object spawn point.
    /// </summary>
    IEnumerator SpawnObjects()
    {
        while (true)
        {
            yield return new WaitForSeconds(objectSpawnRate);

            switch (Random.Range(0, 3))
            {
                case 0: //Don't spawn anything

                    break;

                case 1: //Spawn healthpack

                    GameObject healthPackHelper = Instantiate(healthPack);

                    Vector3 healthPackPosition = objectsSpawnPoints[Random.Range(0, objectsSpawnPoints.Length)].position;

                    healthPackHelper.transform.position = new Vector3(healthPackPosition.x + Random.Range(0f, 5.5f), healthPackPosition.y, healthPackPosition.z); //Add range for x so that they wont be all stacked together

                    break;

                case 2: //Spawn weapons

                    GameObject weaponHelper = Instantiate(weaponsList[Random.Range(0, weaponsList.Length)]);

                    Vector3 weaponPosition = objectsSpawnPoints[Random.Range(0, objectsSpawnPoints.Length)].position;

                    weaponHelper.transform.position = new Vector3(weaponPosition.x + Random.Range(0f, 5.5f), weaponPosition.y, weaponPosition.z);

                    break;
            }
        }
    }

    /// <summary>
    /// Starts a wave: it triggers the panel animation and shows the one-based wave number. After
    /// 0.5 s it counts 3, 2, 1, 0 one second apart, so spawning begins about 4.5 s after the call.
    /// </summary>
    IEnumerator Counter()
    {
        hordePanelAnim.SetTrigger("startWave");

        if (waveNumberTxt == null)
        {
            waveNumberTxt = FindObject("wave_number_text").GetComponent<Text>();
        }

        waveNumberTxt.text = (currentWave + 1).ToString();

        yield return new WaitForSeconds(0.5f);

        if (waveTimerTxt == null)
        {
            waveTimerTxt = FindObject("wave_timer_text").GetComponent<Text>();
        }

        int counter = 3;

        while (counter >= 0)
        {
            waveTimerTxt.text = counter.ToString();

            yield return new WaitForSeconds(1f);

            counter--;
        }

        hordePanelAnim.SetTrigger("finishCounter");
        // Spawning and the recorder's EnterWave call follow the countdown on every wave.
        StartCoroutine("SpawnController");

        if(ABTest_HordeModeEventRecorder.instance != null)
        {
            ABTest_HordeModeEventRecorder.instance.EnterWave(currentWave + 1);
        }
    }

    /// <summary>
    /// Reverses Start's UI changes: hides the horde panel, shows the radar and the buttons Start
    /// hid, and hides the second zoom button and the strafe arrows.
    /// </summary>
    public void OnDisable()
    {
        if(hordePanel)
        {
            hordePanel.SetActive(false);
        }
        
        radarPanel.SetActive(true);

        if (!SceneManagement.Name.Contains("Horde_Woods"))
        {
            runButton.SetActive(true);
            staminaButton.SetActive(true);
            jumputton.SetActive(true);
            weaponswap1.SetActive(true);
            weaponswap2.SetActive(true);
            zoomButton1.SetActive(true);

            zoomButton2.SetActive(false);
            strafearrows.SetActive(false);
        }
    }

}

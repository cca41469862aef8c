/*
 * Runs a wave-based shooting level. When a gun is selected, it hides every level root, then shows
 * the saved level and its first enemy group. It also places the player, counts the enemies across
 * all groups and updates the counter display. Each EnemyDie call counts down both the level total
 * and the active group's total. Emptying a group activates the next one after two seconds and
 * alerts enemies two seconds after that; emptying the level completes it. Level indices 4 to 7 are
 * helicopter levels, where the player rides under helicopterParent along the level's waypoint
 * circuit.
 */
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using UnityStandardAssets.Utility;

public class uh_LevelManager : MonoBehaviour {

    [System.Serializable]
    public class Levels
    {
        public string LevelName;
        public LevelSteps Level;
    }

    /// <summary>
    /// The Enemies, PlayerCanMove and PlayerPosition arrays are all indexed by the same step
    /// number, and each direct child of an Enemies group counts as one enemy.
    /// </summary>
    [System.Serializable]
    public class LevelSteps
    {
        public GameObject CurrentLevel;
        public Transform PlayerStartingPoint;
        public GameObject[] Enemies;

        [Header("Player Can Move in Give Wave or not..!! Zero for Stay 1 for Move to Next Point")]
        public int[] PlayerCanMove;
        public Transform[] PlayerPosition;
        public WaypointCircuit heliWaypoints;
    }
    public Levels[] TotalLevel;
    public GameObject Player;
    public InputControl ref_InputControl;
    public int CurrentStep;
    /// <summary>
    /// The number of enemy groups (steps) in the current level, set in SetInitialReference.
    /// </summary>
    public int totalLevelStep;
    /// <summary>
    /// Enemies still alive in the active group; when it reaches zero, the next step is scheduled.
    /// </summary>
    public int TotalEnemyForCurrentStep;
    public int totalEnemy;
    public int totalEnemyDie;
    /// <summary>
    /// Starts at totalEnemy and is pushed to the display after every death.
    /// </summary>
    private int enemyLeft;
    public int currentLevel;
    public bool isToActiveThis;
    public GamePlayController ref_GamePlayController;
    public  GunSelectionScript ref_GunSelectionScript;
    public WaypointCircuit[] dummyWayPoints;
    public WaypointProgressTracker heliWaypointTracker;
    public Transform helicopterParent;
    public Transform playerPosition;


    void Awake()
    {

        if (currentLevel > 3 && currentLevel < 8)  // for helicopter shooting Levels
        {
            if(TotalLevel[currentLevel].Level.heliWaypoints != null)
            {
                heliWaypointTracker.circuit = TotalLevel[currentLevel].Level.heliWaypoints;
            }
            
        }

        if (ref_GamePlayController == null)
        {
            ref_GamePlayController = FindObjectOfType<GamePlayController>();
        }

        if(ref_GunSelectionScript ==null)
        {
            ref_GunSelectionScript = FindObjectOfType<GunSelectionScript>();
        }

        // The key joins the two saved strings with "_Level", and the stored number is 1-based, so
        // a stored 5 gives index 4, the first helicopter level.
        currentLevel = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") - 1;
       

    }
    void Start()
    {
        // Start runs after Awake, so this check uses the index loaded from PlayerPrefs;
        // non-helicopter levels hide the helicopter entirely.
        if (currentLevel > 3 && currentLevel < 8)  // for helicopter shooting Levels
        {
            if(TotalLevel[currentLevel].Level.heliWaypoints != null)
            {
                heliWaypointTracker.circuit = TotalLevel[currentLevel].Level.heliWaypoints;
            }
            Player.transform.parent = helicopterParent;
            Player.transform.position = playerPosition.position;
        }
        else
        {
            helicopterParent.gameObject.SetActive(false);
        }
        
    }
    void OnEnable()
    {
        // Awake has already run on this object, so the FindObjectOfType fallback for the gun
        // script is in place before subscribing.
        ref_GunSelectionScript.GunSelectionClicked += SetInitialReference;
    }
    private void OnDisable()
    {
        ref_GunSelectionScript.GunSelectionClicked -= SetInitialReference;
    }

    /// <summary>
    /// Runs on each gun selection and resets all counters, so a repeated selection restarts the
    /// level from step 0.
    /// </summary>
    private void SetInitialReference()
    {
        totalEnemyDie = 0;
        totalLevelStep = 0;
        totalEnemy = 0;
        CurrentStep = 0;

        foreach (var item in TotalLevel)
        {
            item.Level.CurrentLevel.SetActive(false);
        }

        
        // Deactivates every group so only step 0 is shown, counting groups as it goes.
        foreach (var item in TotalLevel[currentLevel].Level.Enemies)
        {
            item.SetActive(false);
            totalLevelStep = totalLevelStep + 1;
        }

        // For example, groups with 3, 4 and 2 children give totalEnemy 9 and totalLevelStep 3,
        // with TotalEnemyForCurrentStep starting at 3.
        for (int i = 0; i < TotalLevel[currentLevel].Level.Enemies.Length; i++)
        {
            totalEnemy = totalEnemy + TotalLevel[currentLevel].Level.Enemies[i].transform.childCount;
        }

        TotalEnemyForCurrentStep = TotalLevel[currentLevel].Level.Enemies[CurrentStep].transform.childCount;
        TotalLevel[currentLevel].Level.CurrentLevel.SetActive(true);
        TotalLevel[currentLevel].Level.Enemies[CurrentStep].SetActive(true);
        Player.transform.position = TotalLevel[currentLevel].Level.PlayerStartingPoint.position;
        Player.transform.rotation = TotalLevel[currentLevel].Level.PlayerStartingPoint.rotation;

        if (TotalLevel[currentLevel].Level.PlayerCanMove[CurrentStep] == 1)
        {
            Player.GetComponent<NavMeshAgent>().enabled = true;
        }
        else
        {
            if (currentLevel > 3 && currentLevel < 8)  // for helicopter shooting Levels
            {
                Player.transform.parent = helicopterParent;
                Player.transform.position = playerPosition.position;
            }
        }
        enemyLeft = totalEnemy;
        ref_GamePlayController.UpdatePressText(enemyLeft);

        // Movement to the first position is delayed three seconds through WaitForWeaponToLoad.
        Invoke("WaitForWeaponToLoad", 3);

    }
    public void WaitForWeaponToLoad()
    {
        if (TotalLevel[currentLevel].Level.PlayerCanMove[CurrentStep] == 1)
        {
            ref_InputControl.SetPlayerDest(TotalLevel[currentLevel].Level.PlayerPosition[CurrentStep]);
        }
    }

    public void AlertEnemeies()
    {
        TerroristController[] ref_Terrorist = FindObjectsOfType<TerroristController>();
        foreach (var item in ref_Terrorist)
        {
            item.getAlert();
        }
    }
    /// <summary>
    /// With the 3/4/2 example, the third death empties step 0 and schedules StartNextStep, while
    /// the ninth death completes the level instead.
    /// </summary>
    public void EnemyDie()
    {
        totalEnemyDie = totalEnemyDie + 1;
        enemyLeft = enemyLeft - 1;
        ref_GamePlayController.UpdatePressText(enemyLeft);
        if (totalEnemyDie >= totalEnemy)
        {
            ref_GamePlayController.UpdatePressText(0);
            ref_GamePlayController.LevelCompleted();
        }
        else
        {
            TotalEnemyForCurrentStep = TotalEnemyForCurrentStep - 1;
            if (TotalEnemyForCurrentStep <= 0)
            {
                // Cancelling first keeps at most one pending StartNextStep, since two would
                // advance CurrentStep twice and skip a group.
                CancelInvoke("StartNextStep");
                Invoke("StartNextStep", 2);

            }
        }
    }
    void Update()
    {
        // The N key advances to the next step without any kills.
        if (Input.GetKeyDown(KeyCode.N))
        {
            print("StartNext");
            StartNextStep();
        }
    }
    public void StartNextStep()
    {
        if (currentLevel > 3 && currentLevel < 8)  // for helicopter shooting Levels
        {
            // In helicopter levels the player never moves by NavMesh, and enemies are alerted even
            // once CurrentStep passes the last group.
            CurrentStep = CurrentStep + 1;
            if (CurrentStep < totalLevelStep)
            {
                TotalEnemyForCurrentStep = TotalLevel[currentLevel].Level.Enemies[CurrentStep].transform.childCount;
                TotalLevel[currentLevel].Level.Enemies[CurrentStep].SetActive(true);
            }
      
            Invoke("AlertEnemeies", 2f);
        }
        else
        {
            CurrentStep = CurrentStep + 1;
            if (CurrentStep < totalLevelStep)
            {
                TotalEnemyForCurrentStep = TotalLevel[currentLevel].Level.Enemies[CurrentStep].transform.childCount;
                TotalLevel[currentLevel].Level.Enemies[CurrentStep].SetActive(true);
                // The NavMeshAgent is enabled before SetPlayerDest, and the destination comes from
                // the entry in PlayerPosition with the same index as the step.
                if (TotalLevel[currentLevel].Level.PlayerCanMove[CurrentStep] == 1)
                {
                    Player.GetComponent<NavMeshAgent>().enabled = true;
                    ref_InputControl.SetPlayerDest(TotalLevel[currentLevel].Level.PlayerPosition[CurrentStep]);
                }
                Invoke("AlertEnemeies", 2f);
            }
        }
        
    }
}

/*
 * Tracks a match between the player, an enemy side and an outlander side, and keeps an on-screen
 * clock. Awake resets every shared static flag, counter and list and caches the tagged bases.
 * Update runs a status check at most once per checkPeriod seconds. That check re-sorts bases and
 * moving troops by side into the static lists and ends the match with a win or a loss. Every frame
 * it also redraws the clock and starts a coroutine that adds play time to a stored total about
 * every ten seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//**************************************************************
public class gameManager : MonoBehaviour
{

    /// <summary>
    /// These lists are rebuilt on each status check and are static, so other scripts read the
    /// current counts by side from them.
    /// </summary>
    public static List<GameObject> totalEnemyBase = new List<GameObject>();
    public static List<GameObject> totalOutlanderBase = new List<GameObject>();
    public static List<GameObject> totalPlayerBase = new List<GameObject>();


    public static List<GameObject> enemyTroopsInMove = new List<GameObject>();
    public static List<GameObject> outlanderTroopsInMove = new List<GameObject>();
    public static List<GameObject> playerTroopsInMove = new List<GameObject>();

    /// <summary>
    /// Static fields keep their values across scene loads, so Awake must reset this one. Otherwise
    /// a finished match would still count as finished in the next scene.
    /// </summary>
    public static bool GameIsFinished = false;
    public static string winOrLose;
    public static bool enemyLost;
    public static bool outlanderLost;

    public static bool isCampaign;

    /// <summary>
    /// Limits monitorGameStatus to one call per checkPeriod. It is cleared when a check starts and
    /// set again by activateRecheck.
    /// </summary>
    private bool canMonitor = true;

    private GameObject[] basesInTheScene;

    public float checkPeriod = 1.0f;

    private bool save = true;


    public static float gameFinishTime = 0f;

    public static int unitLost = 0;
    public static int unitDestroyed = 0;
    public static int baseCaptured = 0;
    public static int baseLost = 0;

    public static int bonusUsed = 0;

    public static int successfullRetreat = 0;



    private float _elapsedSeconds;
    private float roundedElapsedSeconds;
    private float displaySeconds;
    private float displayMinutes;
    private string finalTimeOut;

    public GameObject GUIClockText;

    private float totalGameTimePassed;
    private float lastSaveTime;
    
    
    //************************************************************** ------------------------------------ FUNCTIONS ------------------------------------ --> START
    private void Awake()
    {
        //reset state
        GameIsFinished = false;
        canMonitor = true;
        // The result defaults to LOSE until monitorGameStatus decides the match.
        winOrLose = "LOSE";
        enemyLost = false;
        outlanderLost = false;

        isCampaign = true;

       
        gameFinishTime = 0f;

        unitLost = 0; unitDestroyed = 0; baseCaptured = 0; baseLost = 0;

        bonusUsed = 0;

        successfullRetreat = 0;

        //clear all lists
        totalEnemyBase.Clear();
        totalOutlanderBase.Clear();
        totalPlayerBase.Clear();

        enemyTroopsInMove.Clear();
        outlanderTroopsInMove.Clear();
        playerTroopsInMove.Clear();

        // Bases are gathered only here, so a base created later in the scene is never counted by
        // the status check.
        basesInTheScene = GameObject.FindGameObjectsWithTag("Base");
    }
    //**************************************************************
    void Update()
    {

        if (!GameIsFinished)
        {      
            if (canMonitor)
            {
                // The gate is cleared before the timer coroutine starts, so the next check runs
                // checkPeriod seconds later. For example, with checkPeriod 1 the bases are
                // re-sorted about once a second instead of every frame.
                canMonitor = false;

                StartCoroutine(activateRecheck());

                monitorGameStatus();
            }

        }


        // The clock keeps running after the match ends, but it freezes on gameFinishTime.
        runGameClock();
        // A new coroutine starts every frame, but the save flag inside keepTimeTrack lets only one
        // of them write every ten seconds. The rest return at once.
        StartCoroutine(keepTimeTrack());

    }
    //**************************************************************
    void monitorGameStatus()
    {
        // The lists are emptied and refilled on each check, so they reflect the scene now rather
        // than a running total.
        totalEnemyBase.Clear(); totalOutlanderBase.Clear(); totalPlayerBase.Clear();
        enemyTroopsInMove.Clear(); outlanderTroopsInMove.Clear(); playerTroopsInMove.Clear();


        //detect bases.
        for (int i = 0; i < basesInTheScene.Length; i++)
        {
            // Bases with any other alliance, such as neutral, are counted for no side.
            if (basesInTheScene[i].GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured)
            {
                totalPlayerBase.Add(basesInTheScene[i]);
            }
            else if (basesInTheScene[i].GetComponent<baseManager>().baseAlliance == baseManager.baseSide.enemy)
            {
                totalEnemyBase.Add(basesInTheScene[i]);
            }
            else if (basesInTheScene[i].GetComponent<baseManager>().baseAlliance == baseManager.baseSide.outlander)
            {
                totalOutlanderBase.Add(basesInTheScene[i]);
            }
        }


        //detect moving troop object
        GameObject[] _troopsInMove = GameObject.FindGameObjectsWithTag("Troop");

        foreach (GameObject troop in _troopsInMove)
        {
            if (troop.GetComponent<troopMover>().troopAlliance == troopMover.troopSide.player)
            {
                playerTroopsInMove.Add(troop);
            }
            else if (troop.GetComponent<troopMover>().troopAlliance == troopMover.troopSide.enemy)
            {
                enemyTroopsInMove.Add(troop);
            }
            else if (troop.GetComponent<troopMover>().troopAlliance == troopMover.troopSide.outlander)
            {
                outlanderTroopsInMove.Add(troop);
            }
        }

        // A win needs both rival sides to have no base and no moving troop. It is tested before
        // the loss case, so if every side is empty in the same check the result is a win.
        if (totalEnemyBase.Count < 1 && enemyTroopsInMove.Count < 1
            && totalOutlanderBase.Count < 1 && outlanderTroopsInMove.Count < 1)
        {
            GameIsFinished = true;
            gameFinishTime = Time.timeSinceLevelLoad;
            winOrLose = "WIN";

            // Both outcomes slide in the same panel. winOrLose records which result occurred.
            winPlane.isActiveToSlideIn = true;
            return;
        }
        else if (totalPlayerBase.Count < 1 && playerTroopsInMove.Count < 1)
        {
            GameIsFinished = true;
            gameFinishTime = Time.timeSinceLevelLoad;
            winOrLose = "LOSE";

            winPlane.isActiveToSlideIn = true;
            return;
        }



        // Reached only while the match continues. Because of the else, at most one of enemyLost
        // and outlanderLost is set per check, and neither is cleared again until the next Awake.
        if (totalEnemyBase.Count < 1 && enemyTroopsInMove.Count < 1)
        {
            enemyLost = true;
        }
        else if (totalOutlanderBase.Count < 1 && outlanderTroopsInMove.Count < 1)
        {
            outlanderLost = true;
        }
    }
    //**************************************************************
    void OnGUI()
    {    
    }
    //**************************************************************
    void runGameClock()
    {
        if (!GameIsFinished)
        {
            _elapsedSeconds = Time.timeSinceLevelLoad;
        }
        else {
            _elapsedSeconds = gameFinishTime;
        }

        // Rounds up to whole seconds. For example, 125.2 s gives 126, which is shown as 02 : 06.
        roundedElapsedSeconds = Mathf.CeilToInt(_elapsedSeconds);
        displaySeconds = roundedElapsedSeconds % 60;
        displayMinutes = Mathf.Floor(roundedElapsedSeconds / 60);

        finalTimeOut = string.Format("{0:00} : {1:00}", displayMinutes, displaySeconds);

        // GUIClockText must carry a TextMesh, and it is looked up every frame.
        GUIClockText.GetComponent<TextMesh>().text = finalTimeOut;
    }
    //**************************************************************
    IEnumerator activateRecheck()
    {
        yield return new WaitForSeconds(checkPeriod);
        canMonitor = true;

    }
    //**************************************************************
    IEnumerator keepTimeTrack()
    {
        totalGameTimePassed = Time.timeSinceLevelLoad;

        if (save == true) {
            save = false;

            // Only the time since the last save is added to the stored total. For example, saves
            // at 10 s and 20 s each add 10 s, so the value keeps accumulating across levels and
            // sessions.
            PlayerPrefs.SetFloat("totalGameplayTime", (totalGameTimePassed - lastSaveTime) + PlayerPrefs.GetFloat("totalGameplayTime"));
            lastSaveTime = Time.timeSinceLevelLoad;


            // Keeping save false for ten seconds makes every coroutine started in that span skip
            // the write.
            yield return new WaitForSeconds(10f);
            save = true;

        }
    }
    //************************************************************** ------------------------------------ FUNCTIONS ------------------------------------ --> STOP
}//**********************************

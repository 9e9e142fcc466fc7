/*
 * Carries out the player's one-shot bonuses: spy, fortify, fast grow, backup, and the enemy
 * anti-grow and anti-fortify breakers. Another component raises a flag in the static
 * bonusIdActiveState array, and Update polls that array each frame and runs the matching handler.
 * Each handler clears its own flag so it fires once. The handlers find targets by scanning every
 * object tagged "Base" and reading its baseManager, or they use the base picked through
 * globalTouchManager. They then change capacity, production speed or fortification, spawn an
 * effect prefab, and call updateBaseMaterial so the base's look matches its new fortification
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Must sit on a GameObject that also has an AudioSource, because playSfx fetches one with
/// GetComponent on each call.
/// </summary>
public class bonusManager : MonoBehaviour
{
    /// <summary>
    /// These static modifiers are shared by every instance and by other scripts; Awake sets them
    /// back to false so a reloaded scene starts with no modifier active.
    /// </summary>
    public static bool playerTroopsSpeedModifier;
    public static bool enemyTroopsSpeedModifier;
    public static bool playerCrazyAttackModifier;

    /// <summary>
    /// A true entry means a bonus is waiting to be applied. Update reads only indices 0 to 9, and
    /// each handler sets its own index back to false.
    /// </summary>
    public static bool[] bonusIdActiveState;

    /// <summary>
    /// These clips are assigned in the Inspector and played through playSfx; a clip left empty here
    /// just gives a silent bonus.
    /// </summary>
    public AudioClip bonusGeneralSfx, spySfx, fortifySfx, fastgrowSfx, backupSfx, aerialBombSfx, crazyAttackSfx, speedIncreaseSfx, freezeSfx;

    /// <summary>
    /// These prefabs are instantiated 0.15 units above a base's position: the upgrade effect for
    /// player bonuses and the downgrade effect for enemy ones. backupTroops must carry a troopMover
    /// component.
    /// </summary>
    public GameObject baseUpgradeFX, backupTroops, enemyBaseDowngradeFX;

    /// <summary>
    /// World position where every backup troop appears, whichever base it is sent to.
    /// </summary>
    Vector3 spawnPoint = new Vector3(0.5f, 0.2f, 12.0f);

    /// <summary>
    /// This runs before any Update, so the array exists by the time Update first indexes it;
    /// without this allocation, Update would throw on its first frame.
    /// </summary>
    private void Awake()
    {
        playerTroopsSpeedModifier = false;
        enemyTroopsSpeedModifier = false;
        playerCrazyAttackModifier = false;
        // The 18 slots are sized for all bonus ids, though only the first 10 drive a handler here.
        bonusIdActiveState = new bool[18];
        for (int i = 0; i < bonusIdActiveState.Length; i++)
        {
            bonusIdActiveState[i] = false;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Start runs after every Awake, so this overrides any spy-visibility value left on
        // baseManager from an earlier scene.
        baseManager.showPopulationWithSpy = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The else-if chain runs at most one bonus per frame, in index order. If flags 2 and 5 are
        // both set, fortification runs this frame, clears flag 2, and fast grow runs on the next
        // frame.
        if (bonusIdActiveState[0]) //SPY LVL 1
        {
            // StartCoroutine runs spy at once up to its first yield, and spy clears flag 0 before
            // that yield, so the next frame does not start a second coroutine.
            StartCoroutine(spy(1));
        }
        else if (bonusIdActiveState[1]) //SPY LVL 2
        {
            StartCoroutine(spy(2));
        }
        else if (bonusIdActiveState[2]) //FORTIFICATION LVL 1
        {
            // Fortification and fast grow are plain methods that finish within this frame; each
            // clears its flag inside its switch.
            fortification(1);
        }
        else if (bonusIdActiveState[3]) //FORTIFICATION LVL 2
        {
            fortification(2);
        }
        else if (bonusIdActiveState[4]) //FAST GROW LVL 1
        {
            fastGrow(1);
        }
        else if (bonusIdActiveState[5]) //FAST GROW LVL 2
        {
            fastGrow(2);
        }
        else if (bonusIdActiveState[6]) //BACKUP LVL 1
        {
            // callForBackUp clears its flag before its first yield, so the 2-second delay does not
            // let Update start it again.
            StartCoroutine(callForBackUp(1));
        }
        else if (bonusIdActiveState[7]) //BACKUP LVL 2
        {
            StartCoroutine(callForBackUp(2));
        }
        else if (bonusIdActiveState[8]) //ENEMY ANTI GROW LVL X
        {
            enemyAntiGrow();
        }
        else if (bonusIdActiveState[9]) //ENEMY ANTI FORTIFICATION LVL X
        {
            enemyAntiFortification();
        }
    }
    //Active when player gets Spy bonus
    IEnumerator spy(int _level)
    {
        // The sound plays as soon as the coroutine starts, before the timed wait.
        playSfx(spySfx);

        // baseManager reads this shared static to show population; every spy coroutine uses the
        // same flag, so the first one to reach its reset turns it off for all.
        baseManager.showPopulationWithSpy = true;

        switch (_level)
        {
            case 1:
                // The flag must be cleared before the yield; otherwise Update would start a new
                // spy coroutine every frame during the 15-second wait.
                bonusIdActiveState[0] = false;
                yield return new WaitForSeconds(15.0f);
                //destroy all spy icons with tag (SpyIcon) in scene.
                GameObject[] SpyIconsInScene = GameObject.FindGameObjectsWithTag("SpyIcon");
                // Icons are found by the "SpyIcon" tag at the moment the wait ends, so icons
                // created during the wait are also destroyed.
                foreach (GameObject spyIcon in SpyIconsInScene)
                {
                    GameObject.Destroy(spyIcon);
                }
                // Level 1 hides population again as soon as the icons are gone.
                baseManager.showPopulationWithSpy = false;
                break;
            case 2:
                bonusIdActiveState[1] = false;
                yield return new WaitForSeconds(15.0f);
                //destroy all spy icons with tag (SpyIcon) in scene.
                SpyIconsInScene = GameObject.FindGameObjectsWithTag("SpyIcon");
                foreach (GameObject spyIcon in SpyIconsInScene)
                {
                    GameObject.Destroy(spyIcon);
                }
                // Level 2 keeps showPopulationWithSpy true for another 10000 seconds after the
                // icons are removed.
                yield return new WaitForSeconds(10000.0f);
                baseManager.showPopulationWithSpy = false;
                break;
        }
    }
    //Active when player gets Fortify bonus
    void fortification(int _level)
    {
        // Raises one player base's fortification by one step: level 1 sets it to 2, level 2 sets
        // it to 3. The bonus is used up even when no base qualifies.
        print("Player base fortified");
        playSfx(fortifySfx);

        GameObject[] totalBases;
        List<GameObject> playerBases = new List<GameObject>();

        List<GameObject> level1PlayerBase = new List<GameObject>();
        List<GameObject> level2PlayerBase = new List<GameObject>();
        List<GameObject> level3PlayerBase = new List<GameObject>();

        // Every tagged base is expected to carry a baseManager; a tagged object without one makes
        // the GetComponent calls below throw.
        totalBases = GameObject.FindGameObjectsWithTag("Base");

        GameObject targetBase;

        //find player bases.
        foreach (GameObject b in totalBases)
        {
            // Only bases whose alliance is captured count as the player's.
            if (b.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured)
            {
                playerBases.Add(b);
            }
        }
        // These three passes sort the player bases by exact fortification value; a base with any
        // value other than 1, 2 or 3 lands in no list.
        foreach (GameObject _base in playerBases)
        {
            if (_base.GetComponent<baseManager>().baseFortification == 1)
            {
                level1PlayerBase.Add(_base);
            }
        }
        foreach (GameObject _base in playerBases)
        {
            if (_base.GetComponent<baseManager>().baseFortification == 2)
            {
                level2PlayerBase.Add(_base);
            }
        }
        foreach (GameObject _base in playerBases)
        {
            if (_base.GetComponent<baseManager>().baseFortification == 3)
            {
                level3PlayerBase.Add(_base);
            }
        }

        // Each case clears its own flag, so any _level other than 1 or 2 leaves both flags
        // untouched.
        switch (_level)
        {
            case 1:
                bonusIdActiveState[2] = false;
                // A base the player has selected wins over any random pick. Its alliance is not
                // checked here, so the bonus goes to whatever base is selected.
                if (globalTouchManager.selectedBase != null)
                {
                    targetBase = globalTouchManager.selectedBase;
                    targetBase.GetComponent<baseManager>().baseFortification = 2;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                    updateBaseMaterial(targetBase, 2);
                }
                else if (level1PlayerBase.Count > 0)
                {
                    // Random.Range with int bounds excludes the upper bound, so this picks an
                    // index from 0 to Count-1.
                    targetBase = level1PlayerBase[Random.Range(0, level1PlayerBase.Count)];
                    targetBase.GetComponent<baseManager>().baseFortification = 2;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                    updateBaseMaterial(targetBase, 2);
                }
                else if (level2PlayerBase.Count > 0)
                {
                    // Level-2 bases are tried only when there are no level-1 bases.
                    targetBase = level2PlayerBase[Random.Range(0, level2PlayerBase.Count)];
                    targetBase.GetComponent<baseManager>().baseFortification = 2;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                    updateBaseMaterial(targetBase, 2);
                }
                else
                {    
                    print("No playerBase LVL 1 or 2 found!");
                }
                break;
            case 2:
                // Level 2 writes fortification 3 and passes the same level to updateBaseMaterial,
                // so the material index follows the new value.
                bonusIdActiveState[3] = false;
                if (globalTouchManager.selectedBase != null)
                {
                    targetBase = globalTouchManager.selectedBase;
                    targetBase.GetComponent<baseManager>().baseFortification = 3;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                    updateBaseMaterial(targetBase, 3);
                }
                else if (level1PlayerBase.Count > 0)
                {
                    targetBase = level1PlayerBase[Random.Range(0, level1PlayerBase.Count)];
                    targetBase.GetComponent<baseManager>().baseFortification = 3;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                    updateBaseMaterial(targetBase, 3);
                }
                else if (level2PlayerBase.Count > 0)
                {
                    targetBase = level2PlayerBase[Random.Range(0, level2PlayerBase.Count)];
                    targetBase.GetComponent<baseManager>().baseFortification = 3;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                    updateBaseMaterial(targetBase, 3);
                }
                else
                {
                    print("No playerBase LVL 1 or 2 found!");
                }
                break;
          
        }
    }
    //Active when player gets FastGrow bonus
    void fastGrow(int _level)
    {
        // Grows one player base's capacity and production speed. Level 1 multiplies speed by 1.75
        // and level 2 by 2.6. A selected base gets a random amount added to its capacity, while a
        // randomly chosen base has its capacity replaced by a value from a higher band.
        print("Player base Enlarged");
        playSfx(fastgrowSfx);

        GameObject[] totalBases;
        List<GameObject> playerBases = new List<GameObject>();

        List<GameObject> level1PlayerBase = new List<GameObject>();
        List<GameObject> level2PlayerBase = new List<GameObject>();
        List<GameObject> level3PlayerBase = new List<GameObject>();

        GameObject targetBase;

        totalBases = GameObject.FindGameObjectsWithTag("Base");

        //find player bases.
        foreach (GameObject b in totalBases)
        {
            if (b.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured)
            {
                playerBases.Add(b);
            }
        }
        foreach (GameObject _base in playerBases)
        {
            // The capacity bands are half-open: 0 to 29, 30 to 59 and 60 to 99. A base at 100 or
            // more, or below 0, falls into none of them.
            if (_base.GetComponent<baseManager>().baseCapacity >= 0 && _base.GetComponent<baseManager>().baseCapacity < 30)
            {
                level1PlayerBase.Add(_base);
            }
        }
        foreach (GameObject _base in playerBases)
        {
            if (_base.GetComponent<baseManager>().baseCapacity >= 30 && _base.GetComponent<baseManager>().baseCapacity < 60)
            {
                level2PlayerBase.Add(_base);
            }
        }
        foreach (GameObject _base in playerBases)
        {
            if (_base.GetComponent<baseManager>().baseCapacity >= 60 && _base.GetComponent<baseManager>().baseCapacity < 100)
            {
                level3PlayerBase.Add(_base);
            }
        }

        // The target is chosen in this order: the selected base, then a random base under 30
        // capacity, then one from 30 to 59. Bases from 60 up are never picked at random.
        switch (_level)
        {
            case 1:                
                bonusIdActiveState[4] = false;
                if (globalTouchManager.selectedBase != null)
                {
                    targetBase = globalTouchManager.selectedBase;
                    // The int Random.Range excludes its upper bound, so this adds 16 to 29; a
                    // selected base at 50 ends between 66 and 79.
                    targetBase.GetComponent<baseManager>().baseCapacity += Random.Range(16, 30);
                    // The multiplier compounds over repeated bonuses: speed 1.0 becomes 1.75, and
                    // a second level-1 bonus makes it about 3.06.
                    targetBase.GetComponent<baseManager>().baseProductionSpeed = targetBase.GetComponent<baseManager>().baseProductionSpeed * 1.75f;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                }
                else if (level1PlayerBase.Count > 0)
                {
                    targetBase = level1PlayerBase[Random.Range(0, level1PlayerBase.Count)];
                    // The capacity is overwritten, not added to, with a value from 31 to 59, so a
                    // base at 10 ends up in the next band.
                    targetBase.GetComponent<baseManager>().baseCapacity = Random.Range(31, 60);
                    targetBase.GetComponent<baseManager>().baseProductionSpeed = targetBase.GetComponent<baseManager>().baseProductionSpeed * 1.75f;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                }
                else if (level2PlayerBase.Count > 0)
                {
                    targetBase = level2PlayerBase[Random.Range(0, level2PlayerBase.Count)];
                    // A mid-size base is set to 61 to 79.
                    targetBase.GetComponent<baseManager>().baseCapacity = Random.Range(61, 80);
                    targetBase.GetComponent<baseManager>().baseProductionSpeed = targetBase.GetComponent<baseManager>().baseProductionSpeed * 1.75f;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                }
                else
                {
                    print("No small or mid size base found!");
                }
                break;
            case 2:
                bonusIdActiveState[5] = false;
                if (globalTouchManager.selectedBase != null)
                {
                    targetBase = globalTouchManager.selectedBase;
                    // The level-2 increment is 31 to 59, added to the capacity of the selected
                    // base.
                    targetBase.GetComponent<baseManager>().baseCapacity += Random.Range(31, 60);
                    targetBase.GetComponent<baseManager>().baseProductionSpeed = targetBase.GetComponent<baseManager>().baseProductionSpeed * 2.6f;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                }
                else if (level1PlayerBase.Count > 0)
                {
                    targetBase = level1PlayerBase[Random.Range(0, level1PlayerBase.Count)];
                    // Small and mid-size bases both get a capacity from 61 to 119 at level 2.
                    targetBase.GetComponent<baseManager>().baseCapacity = Random.Range(61, 120);
                    targetBase.GetComponent<baseManager>().baseProductionSpeed = targetBase.GetComponent<baseManager>().baseProductionSpeed * 2.6f;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                }
                else if (level2PlayerBase.Count > 0)
                {
                    targetBase = level2PlayerBase[Random.Range(0, level2PlayerBase.Count)];
                    targetBase.GetComponent<baseManager>().baseCapacity = Random.Range(61, 120);
                    targetBase.GetComponent<baseManager>().baseProductionSpeed = targetBase.GetComponent<baseManager>().baseProductionSpeed * 2.6f;
                    GameObject.Instantiate(baseUpgradeFX, targetBase.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
                }
                else
                {
                    print("No small or mid size base found!");
                }
                break;
        }
    }
    //Active when player gets Backup bonus
    IEnumerator callForBackUp(int _level)
    {
        // After a 2-second delay, spawns one aerial player troop at spawnPoint and sends it to a
        // base. Level 1 gives it power 15 and level 2 gives power 40.
        print("Backup is coming...");
        playSfx(bonusGeneralSfx);

        List<GameObject> playerBases = new List<GameObject>();
        GameObject selectedBaseToSendBackup;
        int backUpPower = 0;

        GameObject[] totalBases = GameObject.FindGameObjectsWithTag("Base");

        foreach (GameObject _base in totalBases)
        {
            if (_base.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured)
            {
                playerBases.Add(_base);
            }
        }
        // The destination is the selected base, else a random captured base, else a random base of
        // any alliance, so backup still has somewhere to go after the player loses every base.
        if (globalTouchManager.selectedBase != null)
        {
            selectedBaseToSendBackup = globalTouchManager.selectedBase;
        }
        else if (playerBases.Count > 0)
        {
            selectedBaseToSendBackup = playerBases[Random.Range(0, playerBases.Count)];
        }
        else
        {
            selectedBaseToSendBackup = totalBases[Random.Range(0, totalBases.Length)];
        }

        // backUpPower starts at 0, so a _level other than 1 or 2 spawns a troop with power 0 and
        // clears neither flag.
        switch (_level)
        {
            case 1:
                bonusIdActiveState[6] = false;
                backUpPower = 15;
                break;
            case 2:
                bonusIdActiveState[7] = false;
                backUpPower = 40;
                break;
        }
            // This wait comes after the flag is cleared, so Update does not start another backup
            // during the delay. The destination was chosen before the wait, so a base that changes
            // hands in these 2 seconds is still the target.
            yield return new WaitForSeconds(2.0f);
            playSfx(backupSfx);
            // Each field on troopMover is set in the same frame as Instantiate, before the troop's
            // own Update first runs.
            GameObject newbornTroop = GameObject.Instantiate(backupTroops, spawnPoint, Quaternion.Euler(0.0f, 0.0f, 0.0f));
            newbornTroop.GetComponent<troopMover>().destination = selectedBaseToSendBackup.transform;
            newbornTroop.GetComponent<troopMover>().startPoint = null;
            newbornTroop.GetComponent<troopMover>().troopAlliance = troopMover.troopSide.player;
            newbornTroop.GetComponent<troopMover>().troopPower = backUpPower;
            // The name gets a random suffix from 1 to 10000, so two backup troops can end up with
            // the same name.
            newbornTroop.name = "PlayerBackUpTroop_" + Random.Range(1, 10001);
            newbornTroop.GetComponent<troopMover>().speed = 2.0f;
            newbornTroop.GetComponent<troopMover>().isBackup = true;
            newbornTroop.GetComponent<troopMover>().troopAppliance = troopMover.troopType.aerial;
    }
    //Anti grow for enemy bonus
    void enemyAntiGrow()
    {
        // Cuts one non-player base's capacity and production speed. It hits the largest enemy or
        // outlander base it can find, unless the player has circled a base that is not captured.
        // The flag is cleared first, so the bonus is used up even when nothing is found.
        print("enemy Grow Preventer activated");
        bonusIdActiveState[8] = false;
        GameObject[] totalBases;
        List<GameObject> enemyBase = new List<GameObject>();

        List<GameObject> LV2enemyBase = new List<GameObject>();
        List<GameObject> LV3enemyBase = new List<GameObject>();
        List<GameObject> LV4enemyBase = new List<GameObject>();

        List<GameObject> outlanderBase = new List<GameObject>();

        List<GameObject> LV2outlanderBase = new List<GameObject>();
        List<GameObject> LV3outlanderBase = new List<GameObject>();
        List<GameObject> LV4outlanderBase = new List<GameObject>();

        GameObject selectedTarget;

        // A circled target of any side other than captured is hit straight away with the harshest
        // cut, capacity 15 to 29 and speed 0.2, and the band search below is skipped.
        if (globalTouchManager.selectionCircleTarget != null && globalTouchManager.selectionCircleTarget.GetComponent<baseManager>().baseAlliance != baseManager.baseSide.captured)
        {
            selectedTarget = globalTouchManager.selectionCircleTarget;
            selectedTarget.GetComponent<baseManager>().baseCapacity = Random.Range(15, 30);
            selectedTarget.GetComponent<baseManager>().baseProductionSpeed = 0.2f;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
            return;
        }

        totalBases = GameObject.FindGameObjectsWithTag("Base");

        foreach (GameObject _base in totalBases)
        {
            // Only enemy-side bases are gathered here; outlander bases are collected on their own
            // below.
            if (_base.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.enemy)
            {
                enemyBase.Add(_base);
            }
        }
        foreach (GameObject _base in enemyBase)
        {
            // The enemy bands are closed at the top: 31 to 60, 61 to 100, and over 100. A base at
            // 30 or less is never a target of the random pick.
            if (_base.GetComponent<baseManager>().baseCapacity > 30 && _base.GetComponent<baseManager>().baseCapacity <= 60)
            {
                LV2enemyBase.Add(_base);
            }
        }
        foreach (GameObject _base in enemyBase)
        {
            if (_base.GetComponent<baseManager>().baseCapacity > 60 && _base.GetComponent<baseManager>().baseCapacity <= 100)
            {
                LV3enemyBase.Add(_base);
            }
        }
        foreach (GameObject _base in enemyBase)
        {
            if (_base.GetComponent<baseManager>().baseCapacity > 100)
            {
                LV4enemyBase.Add(_base);
            }
        }
        // Outlander bases are considered only while gameManager says the outlander side is still
        // in play.
        if (!gameManager.outlanderLost)
        {
            foreach (GameObject _base in totalBases)
            {
                if (_base.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.outlander)
                {
                    outlanderBase.Add(_base);
                }
            }
            foreach (GameObject _base in outlanderBase)
            {
                if (_base.GetComponent<baseManager>().baseCapacity > 30 && _base.GetComponent<baseManager>().baseCapacity <= 60)
                {
                    LV2outlanderBase.Add(_base);
                }
            }
            foreach (GameObject _base in outlanderBase)
            {
                if (_base.GetComponent<baseManager>().baseCapacity > 60 && _base.GetComponent<baseManager>().baseCapacity <= 100)
                {
                    LV3outlanderBase.Add(_base);
                }
            }
            foreach (GameObject _base in outlanderBase)
            {
                if (_base.GetComponent<baseManager>().baseCapacity > 100)
                {
                    LV4outlanderBase.Add(_base);
                }
            }
        }

        // Larger bands are tried first, and within a band enemy bases come before outlanders. For
        // example, an enemy at 45 and an outlander at 110 means the outlander is hit, dropping to
        // 30 to 59 capacity with speed 0.5.
        if (LV4enemyBase.Count > 0)
        {
           selectedTarget = LV4enemyBase[Random.Range(0, LV4enemyBase.Count)];
            // Production speed is set, not scaled, so a base's earlier speed is discarded whatever
            // it was.
            selectedTarget.GetComponent<baseManager>().baseCapacity = Random.Range(30, 60);
            selectedTarget.GetComponent<baseManager>().baseProductionSpeed = 0.5f;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
        }
        else if (LV4outlanderBase.Count > 0)
        {
           selectedTarget = LV4outlanderBase[Random.Range(0, LV4outlanderBase.Count)];
            selectedTarget.GetComponent<baseManager>().baseCapacity = Random.Range(30, 60);
            selectedTarget.GetComponent<baseManager>().baseProductionSpeed = 0.5f;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
        }
        else if (LV3enemyBase.Count > 0)
        {
           selectedTarget = LV3enemyBase[Random.Range(0, LV3enemyBase.Count)];
            // A mid-band base drops to 30 to 49 capacity with speed 0.35.
            selectedTarget.GetComponent<baseManager>().baseCapacity = Random.Range(30, 50);
            selectedTarget.GetComponent<baseManager>().baseProductionSpeed = 0.35f;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
        }
        else if (LV3outlanderBase.Count > 0)
        {
           selectedTarget = LV3outlanderBase[Random.Range(0, LV3outlanderBase.Count)];
            selectedTarget.GetComponent<baseManager>().baseCapacity = Random.Range(30, 50);
            selectedTarget.GetComponent<baseManager>().baseProductionSpeed = 0.35f;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
        }
        else if (LV2enemyBase.Count > 0)
        {
           selectedTarget = LV2enemyBase[Random.Range(0, LV2enemyBase.Count)];
            // The smallest eligible band drops to 15 to 29 capacity with speed 0.3.
            selectedTarget.GetComponent<baseManager>().baseCapacity = Random.Range(15, 30);
            selectedTarget.GetComponent<baseManager>().baseProductionSpeed = 0.3f;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
        }
        else if (LV2outlanderBase.Count > 0)
        {
           selectedTarget = LV2outlanderBase[Random.Range(0, LV2outlanderBase.Count)];
            selectedTarget.GetComponent<baseManager>().baseCapacity = Random.Range(15, 30);
            selectedTarget.GetComponent<baseManager>().baseProductionSpeed = 0.3f;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
        }
        else
        {
            print("No level 2 or 3 or 4 population base found!!");
        }
    }
    //Anti fortification for enemy bonus
    void enemyAntiFortification()
    {
        // Lowers one non-player base's fortification by one step, 3 to 2 or 2 to 1, or sets a
        // circled non-captured base straight to 1. As in the anti-grow bonus, the flag is cleared
        // first.
        print("enemy Fortify Breaker activated");
        bonusIdActiveState[9] = false;
        GameObject[] totalBases;

        List<GameObject> enemyBases = new List<GameObject>();

        List<GameObject> level2EnemyBases = new List<GameObject>();
        List<GameObject> level3EnemyBases = new List<GameObject>();

        List<GameObject> outlanderBases = new List<GameObject>();

        List<GameObject> level2OutlanderBases = new List<GameObject>();
        List<GameObject> level3OutlanderBases = new List<GameObject>();

        GameObject selectedTarget;

        // A circled target skips the scan, and its fortification becomes 1 whatever its level was,
        // even if it was already 1.
        if (globalTouchManager.selectionCircleTarget != null && globalTouchManager.selectionCircleTarget.GetComponent<baseManager>().baseAlliance != baseManager.baseSide.captured)
        {
            selectedTarget = globalTouchManager.selectionCircleTarget;
            selectedTarget.GetComponent<baseManager>().baseFortification = 1;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
            updateBaseMaterial(selectedTarget, 1);
            return;
        }
        totalBases = GameObject.FindGameObjectsWithTag("Base");

        foreach (GameObject _base in totalBases)
        {
            if (_base.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.enemy)
            {
                enemyBases.Add(_base);
            }
        }
        // Enemy bases are grouped by exact fortification, and level-1 bases are left out because
        // they cannot go lower.
        foreach (GameObject _base in enemyBases)
        {
            if (_base.GetComponent<baseManager>().baseFortification == 2)
            {
                level2EnemyBases.Add(_base);
            }
        }
        foreach (GameObject _base in enemyBases)
        {
            if (_base.GetComponent<baseManager>().baseFortification == 3)
            {
                level3EnemyBases.Add(_base);
            }
        }
        // Outlander bases join only while the outlander side has not lost.
        if (!gameManager.outlanderLost)
        {
            foreach (GameObject _base in totalBases)
            {
                if (_base.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.outlander)
                {
                    outlanderBases.Add(_base);
                }
            }
            foreach (GameObject _base in outlanderBases)
            {
                if (_base.GetComponent<baseManager>().baseFortification == 2)
                {
                    level2OutlanderBases.Add(_base);
                }
            }
            foreach (GameObject _base in outlanderBases)
            {
                if (_base.GetComponent<baseManager>().baseFortification == 3)
                {
                    level3OutlanderBases.Add(_base);
                }
            }
        }
        // Level-3 bases are tried before level-2 ones, and enemy before outlander. An enemy at
        // level 2 and an outlander at level 3 means the outlander drops to 2.
        if (level3EnemyBases.Count > 0)
        {
            selectedTarget = level3EnemyBases[Random.Range(0, level3EnemyBases.Count)];
            selectedTarget.GetComponent<baseManager>().baseFortification = 2;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
            updateBaseMaterial(selectedTarget, 2);
        }
        else if (level3OutlanderBases.Count > 0)
        {
            selectedTarget = level3OutlanderBases[Random.Range(0, level3OutlanderBases.Count)];
            selectedTarget.GetComponent<baseManager>().baseFortification = 2;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
            updateBaseMaterial(selectedTarget, 2);
        }
        else if (level2EnemyBases.Count > 0)
        {
            selectedTarget = level2EnemyBases[Random.Range(0, level2EnemyBases.Count)];
            selectedTarget.GetComponent<baseManager>().baseFortification = 1;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
            updateBaseMaterial(selectedTarget, 1);
        }
        else if (level2OutlanderBases.Count > 0)
        {
            selectedTarget = level2OutlanderBases[Random.Range(0, level2OutlanderBases.Count)];
            selectedTarget.GetComponent<baseManager>().baseFortification = 1;
            GameObject.Instantiate(enemyBaseDowngradeFX, selectedTarget.transform.position + new Vector3(0.0f, 0.15f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f));
            updateBaseMaterial(selectedTarget, 1);
        }
        else
        {
            print("No level 2 or 3 fortification base found!! bonus is used like crap :)");
        }
    }
    //activate input sfx
    void playSfx(AudioClip _sfx)
    {
        // PlayOneShot lets clips overlap, so the spy or backup sound can play over the general
        // bonus sound without cutting it off.
        GetComponent<AudioSource>().PlayOneShot(_sfx);
    }

    //updates element's look.
    void updateBaseMaterial(GameObject _targetBase, int _level)
    {
        // The material array is chosen by the base's current alliance, so this call has to follow
        // any alliance change.
        baseManager.baseSide targetSide = _targetBase.GetComponent<baseManager>().baseAlliance;
        print("targetSide: " + targetSide);

        baseManager.baseType targetReach = _targetBase.GetComponent<baseManager>().baseAppliance;
        print("targetReach: " + targetReach);

        // The index is (level - 1) * 2, plus 1 for a non-ground base: an enemy non-ground base at
        // level 3 uses index 5. Each material array needs at least six entries.
        int baseMeterialArrayNumber = 0;

        // A side other than captured, enemy or outlander matches no case, and its material is left
        // as it was.
        switch (targetSide)
        {
            case baseManager.baseSide.captured:
                if (targetReach == baseManager.baseType.ground)
                {
                    if (_level == 1)
                    {
                        // A level outside 1 to 3 leaves the index at 0, so both ground and
                        // non-ground bases then get the first material.
                        baseMeterialArrayNumber = 0;
                    }
                    else if (_level == 2)
                    {
                        baseMeterialArrayNumber = 2;
                    }
                    else if (_level == 3)
                    {
                        baseMeterialArrayNumber = 4;
                    }
                    // Assigning Renderer.material gives this base its own material instance, so
                    // other bases that share the original material keep their look.
                    _targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().capturedBaseMeterial[baseMeterialArrayNumber];
                }
                else
                {
                    // Any baseType other than ground takes the odd indices.
                    if (_level == 1)
                    {
                        baseMeterialArrayNumber = 1;
                    }
                    else if (_level == 2)
                    {
                        baseMeterialArrayNumber = 3;
                    }
                    else if (_level == 3)
                    {
                        baseMeterialArrayNumber = 5;
                    }
                    _targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().capturedBaseMeterial[baseMeterialArrayNumber];
                }
                break;
            case baseManager.baseSide.enemy:
                if (targetReach == baseManager.baseType.ground)
                {
                    if (_level == 1)
                    {
                        baseMeterialArrayNumber = 0;
                    }
                    else if (_level == 2)
                    {
                        baseMeterialArrayNumber = 2;
                    }
                    else if (_level == 3)
                    {
                        baseMeterialArrayNumber = 4;
                    }
                    // Enemy bases index enemyBaseMeterial the same way captured bases index
                    // capturedBaseMeterial.
                    _targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().enemyBaseMeterial[baseMeterialArrayNumber];
                }
                else
                {
                    if (_level == 1)
                    {
                        baseMeterialArrayNumber = 1;
                    }
                    else if (_level == 2)
                    {
                        baseMeterialArrayNumber = 3;
                    }
                    else if (_level == 3)
                    {
                        baseMeterialArrayNumber = 5;
                    }
                    _targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().enemyBaseMeterial[baseMeterialArrayNumber];
                }
                break;
            case baseManager.baseSide.outlander:
                if (targetReach == baseManager.baseType.ground)
                {
                    if (_level == 1)
                    {
                        baseMeterialArrayNumber = 0;
                    }
                    else if (_level == 2)
                    {
                        baseMeterialArrayNumber = 2;
                    }
                    else if (_level == 3)
                    {
                        baseMeterialArrayNumber = 4;
                    }
                    // Outlander bases follow the same index layout, using outlanderBaseMeterial.
                    _targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().outlanderBaseMeterial[baseMeterialArrayNumber];
                }
                else
                {
                    if (_level == 1)
                    {
                        baseMeterialArrayNumber = 1;
                    }
                    else if (_level == 2)
                    {
                        baseMeterialArrayNumber = 3;
                    }
                    else if (_level == 3)
                    {
                        baseMeterialArrayNumber = 5;
                    }
                    _targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().outlanderBaseMeterial[baseMeterialArrayNumber];
                }
                break;
        }
    }
}

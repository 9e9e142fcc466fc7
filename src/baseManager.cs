/*
 * Runs one base on the map. Awake names the base by its side and type plus a random number and
 * picks its material. Each Update rescales the base by capacity, grows its population toward
 * capacity, and shows counters, a selection tint and a highlight pulse according to its side.
 * Public flags steer it: isHalfSelected or isDoubleSelected, together with getTotalSelectedUnits,
 * set how many units leave, and raising canCreateTroops makes the next Update send one troop
 * toward globalTouchManager.objectTapped. The static showPopulationWithSpy reveals every base's
 * count at once. Neutral bases never grow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class baseManager : MonoBehaviour
{
	/// <summary>
	/// Only captured bases handle selection and send troops from their own Update.
	/// </summary>
	public enum baseSide { neutral, captured, enemy, outlander};
	public baseSide baseAlliance = baseSide.captured;

	public enum baseType { ground, aerial};
	public baseType baseAppliance;

	public int nodeID;
	/// <summary>
	/// Filled in Start for aerial bases with every other base's node; ground bases keep whatever
	/// value is set.
	/// </summary>
	public int[] nodesInReach;
	/// <summary>
	/// getPath searches these for a pathManager whose fromNodeID and toNodeID match a troop's start
	/// and target nodes.
	/// </summary>
	public GameObject[] pathsToNodesInReach;

	public float baseProductionSpeed = 1f;
	public int baseCapacity;
	public int baseStartingPopulation;
	public int baseCurrentPopulation;

	public int totalSelectedUnit;
	public bool isHalfSelected;
	public bool isDoubleSelected;
	public bool isHighlighted;
	/// <summary>
	/// Chooses the material pair in changeMaterial. Valid values are 1, 2 and 3; any other value
	/// keeps the material set in Awake.
	/// </summary>
	public int baseFortification = 1;
	
	public bool canCreateTroops;

	public GameObject populationCounter;
	public GameObject capacityFullFlag;
	public GameObject selectedUnitBubble;
	public GameObject selectedUnitCounter;
	public GameObject troops;

	public float baseScaleCorrection = 1f;

	public GameObject spyIcon;
	/// <summary>
	/// Fraction of the next unit, grown by baseProductionSpeed per second.
	/// </summary>
	private float breedFactor;

	public Material[] neutralBaseMeterial;
	public Material[] capturedBaseMeterial;
	public Material[] enemyBaseMeterial;
	public Material[] outlanderBaseMeterial;


	public static bool showPopulationWithSpy = false;
	public bool goodRetreatBonus;
	/// <summary>
	/// Seconds goodRetreatBonus stays on after a base sends all its units.
	/// </summary>
	private float goodRetreatTimer = 2f;

	/// <summary>
	/// Set once a spy icon has been spawned during the current spy period; it is cleared only when
	/// spy mode ends.
	/// </summary>
	private bool showSpyIconFlag;
	
	public bool showPopulationAfterAttack;
	/// <summary>
	/// Keeps deactiveShowingUnitsInsideBaseAfterAttack from being restarted every frame during its
	/// three-second wait.
	/// </summary>
	private bool showPopulationAfterAttackFlag = true;

    void Awake()
	{
		// Each case sets the name from side and type plus a suffix from 1 to 999, and sets the
		// fortification-1 material; manageBaseMaterial below may replace that material.
		switch (baseAlliance)
		{
			case baseSide.captured :

				//aggiungo la propietà totalselectedunit per i counter delle unità in uscita dalla base
				totalSelectedUnit = 0;
				GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);

				selectedUnitBubble.SetActive(false);
				selectedUnitCounter.SetActive(false);

				baseCurrentPopulation = baseStartingPopulation;
				switch (baseAppliance)
				{
					case baseType.ground:

						name = "__PlayerGroundBase_" + Random.Range(1, 1000);
						GetComponent<Renderer>().material = capturedBaseMeterial[0];

						break;

					case baseType.aerial:

						name = "__PlayerAerialBase_" + Random.Range(1, 1000);
						GetComponent<Renderer>().material = capturedBaseMeterial[1];

						break;
				}

			break;
			case baseSide.neutral:

				baseCurrentPopulation = baseStartingPopulation;

				switch (baseAppliance)
				{

					case baseType.ground:

						name = "__NeutralGroundBase_" + Random.Range(1, 1000);
						GetComponent<Renderer>().material = neutralBaseMeterial[0];

					break;

					case baseType.aerial:
						
						name = "__NeutralAerialBase_" + Random.Range(1, 1000);
						GetComponent<Renderer>().material = neutralBaseMeterial[1];

					break;
				}

			break;
			
			case baseSide.enemy:

				baseCurrentPopulation = baseStartingPopulation;

				switch (baseAppliance)
				{
					case baseType.ground:

						name = "__EnemyGroundBase_" + Random.Range(1, 1000);
						GetComponent<Renderer>().material = enemyBaseMeterial[0];

					break;

					case baseType.aerial:
						
						name = "__EnemyAerialBase_" + Random.Range(1, 1000);
						GetComponent<Renderer>().material = enemyBaseMeterial[1];

					break;
				}

			break;

			case baseSide.outlander:

				baseCurrentPopulation = baseStartingPopulation;

				switch (baseAppliance)
				{
					case baseType.ground:

						name = "__OutlanderGroundBase_" + Random.Range(1, 1000);
						GetComponent<Renderer>().material = outlanderBaseMeterial[0];

					break;

					case baseType.aerial:
						
						name = "__OutlanderAerialBase_" + Random.Range(1, 1000);
						GetComponent<Renderer>().material = outlanderBaseMeterial[1];

					break;
				}

			break;
		}

		// Reapplies the material by fortification level, so a base set to level 2 or 3 gets its
		// matching material at once.
		manageBaseMaterial();
        
	}

	void Start()
	{
		// Runs in Start rather than Awake so every base's Awake has already renamed it; the name
		// comparison in fillNodesInReachArray depends on this.
		if (baseAppliance == baseType.aerial)
		{
			fillNodesInReachArray();
		}
	}

	void fillNodesInReachArray()
	{
		GameObject[] baseList = GameObject.FindGameObjectsWithTag("Base");
		List<int> tmpBaseList = new List<int>();

		foreach (GameObject i in baseList)
		{
			// Skips this base by name. Every other Base-tagged object must carry a baseManager,
			// because its nodeID is read.
			if (i.name != name)
			{
				tmpBaseList.Add(i.GetComponent<baseManager>().nodeID);
			}
		}

		nodesInReach = tmpBaseList.ToArray();

	}

	void Update()
	{

		// Size is recalculated every frame, so capacity changes show at once.
		manageBaseSizeBasedOnCapacity();

		switch (baseAlliance)
		{
			case baseSide.captured :

				// Captured bases grow, show counts, tint for selection and pulse when highlighted;
				// sending troops waits for canCreateTroops.
				increaseBasePopulation();
				updatePopulation();
				updateSelectionStatus();
				manageHighlight();

				if (canCreateTroops)
				{
					manageTroops();
				}
			
			break;

			case baseSide.neutral:

				// Neutral bases only refresh their count text, with no growth and no spy handling.
				populationCounter.GetComponent<TextMesh>().text = baseCurrentPopulation.ToString();
				manageHighlight();

			break;

			case baseSide.enemy:
				
				increaseBasePopulation();
				updatePopulation();
				manageHighlight();

			break;

			case baseSide.outlander:

				increaseBasePopulation();
				updatePopulation();
				manageHighlight();

			break;
		}
	}

	/// <summary>
	/// Capacity tiers: 1 to 30 gives 1.9, 31 to 60 gives 2.3, 61 to 100 gives 2.7, and 101 to
	/// 1,000,000 gives 3.1. The counter is scaled down as the base grows, and y stays at 0.001.
	/// Example: capacity 45 with a correction of 1.2 gives 2.76 on x and z.
	/// </summary>
	void manageBaseSizeBasedOnCapacity()
	{
		if (baseCapacity > 0 && baseCapacity <= 30)
		{
			transform.localScale = new Vector3(1.9f, 0.001f, 1.9f);
			populationCounter.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
		else if (baseCapacity > 30 && baseCapacity <= 60)
		{
			transform.localScale = new Vector3(2.3f, 0.001f, 2.3f);
			populationCounter.transform.localScale = new Vector3(0.41f, 0.41f, 0.41f);
		}
		else if (baseCapacity > 60 && baseCapacity <= 100)
		{
			transform.localScale = new Vector3(2.7f, 0.001f, 2.7f);
			populationCounter.transform.localScale = new Vector3(0.36f, 0.36f, 0.36f);
		}
		else if (baseCapacity > 100 && baseCapacity <= 1000000)
		{
			transform.localScale = new Vector3(3.1f, 0.001f, 3.1f);
			populationCounter.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
		}

		transform.localScale *= baseScaleCorrection;
	}

	void manageBaseMaterial()
	{
		switch (baseAlliance)
		{
			case baseSide.captured:

				changeMaterial(capturedBaseMeterial);

			break;

			case baseSide.enemy:

				changeMaterial(enemyBaseMeterial);

			break;

			case baseSide.outlander:

				changeMaterial(outlanderBaseMeterial);

			break;

			case baseSide.neutral:

				changeMaterial(neutralBaseMeterial);

			break;
		}
	}

	/// <summary>
	/// The material index is 2 × (fortification − 1), plus 1 for aerial bases: ground uses 0, 2 and
	/// 4, aerial uses 1, 3 and 5, so each array needs six entries for level 3. Example: an aerial
	/// base at level 2 uses index 3.
	/// </summary>
	void changeMaterial(Material[] _baseMeterial)
	{
		switch (baseAppliance)
		{
			case baseType.ground:

				switch (baseFortification)
				{
					case 1:

						GetComponent<Renderer>().material = _baseMeterial[0];


					break;

					case 2:
						
						GetComponent<Renderer>().material = _baseMeterial[2];
					

					break;

					case 3:
						
						GetComponent<Renderer>().material = _baseMeterial[4];


					break;
				}

			break;

			case baseType.aerial:
				
				switch (baseFortification)
				{
					case 1:

						GetComponent<Renderer>().material = _baseMeterial[1];
						

					break;

					case 2:
						
						GetComponent<Renderer>().material = _baseMeterial[3];


					break;

					case 3:

						GetComponent<Renderer>().material = _baseMeterial[5];


					break;
				}

			break;
		}
	}

	void updatePopulation()
	{
		// A negative count is reset to 1, not 0: −3 becomes 1.
		if (baseCurrentPopulation < 0)
		{
			baseCurrentPopulation = 1;
		}

		if (!showPopulationWithSpy)
		{
			showSpyIconFlag = false;
		}

		// Spy mode takes priority over the after-attack display; with neither, the counter is
		// hidden.
		if (showPopulationWithSpy)
		{
			populationCounter.GetComponent<Renderer>().enabled = true;
			populationCounter.GetComponent<TextMesh>().text = baseCurrentPopulation.ToString();

			if (baseAlliance == baseSide.enemy || baseAlliance == baseSide.outlander)
			{
				// The flag is set inside the coroutine on its first frame, which keeps a new spy
				// icon from being spawned every frame; it clears when the spy ends.
				if (!showSpyIconFlag)
				{
					StartCoroutine(showSpyIcon());
				}
			}
		}
		else if (showPopulationAfterAttack)
		{
			populationCounter.GetComponent<Renderer>().enabled = true;
			populationCounter.GetComponent<TextMesh>().text = baseCurrentPopulation.ToString();
			
			if (showPopulationAfterAttackFlag)
			{
				// Started once; the flag it clears stops repeats until its three seconds end and
				// showPopulationAfterAttack turns off.
				StartCoroutine(deactiveShowingUnitsInsideBaseAfterAttack());
			}
		}
		else
		{
			populationCounter.GetComponent<Renderer>().enabled = false;
		}

		// Captured and neutral bases always show their count, overriding any hiding above.
		if (baseAlliance == baseSide.captured || baseAlliance == baseSide.neutral)
		{
			populationCounter.GetComponent<Renderer>().enabled = true;
			populationCounter.GetComponent<TextMesh>().text = baseCurrentPopulation.ToString();
		}
	}
	
	IEnumerator showSpyIcon()
	{
		showSpyIconFlag = true;

		// The icon appears slightly offset from the base and is removed after four seconds; it is
		// not spawned again until spy mode ends and starts again.
		GameObject sp = Instantiate(spyIcon, transform.position + new Vector3(0.6f, 0.2f, 0.6f), Quaternion.Euler(0f, 180f, 0f));
		sp.name = "spyIcon_" + Random.Range(0, 1000);
		
		yield return new WaitForSeconds(4);
		
		Destroy(sp);
	}

	void manageHighlight()
	{
		if (isHighlighted)
		{
			// PingPong(Time.time / 1.2, 0.5) runs from 0 to 0.5 and back every 1.2 s, so alpha
			// pulses between 0.5 and 1. Red, green and blue are kept, so the selection tint
			// survives.
			GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
																  GetComponent<Renderer>().material.color.g,
																    GetComponent<Renderer>().material.color.b,
																      (0.5f + (Mathf.PingPong(Time.time / 1.2f, 0.5f))));
			
		}
		else
		{
			GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
																  GetComponent<Renderer>().material.color.g,
																    GetComponent<Renderer>().material.color.b,
																      1f);
		}
	}

	/// <summary>
	/// Sets only the color channels and keeps alpha, so it combines with manageHighlight. Double
	/// selection drops green to 0, half selection drops it to 0.5, and no selection restores white.
	/// </summary>
	void updateSelectionStatus()
	{
		if (isDoubleSelected)
		{
			GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
																  0f,
																    GetComponent<Renderer>().material.color.b,
																      GetComponent<Renderer>().material.color.a);
			selectedUnitBubble.SetActive(true);
			selectedUnitCounter.SetActive(true);
			selectedUnitCounter.GetComponent<TextMesh>().text = totalSelectedUnit.ToString();
		}
		else if (isHalfSelected)
		{
			GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r,
																  0.5f,
																    GetComponent<Renderer>().material.color.b,
																      GetComponent<Renderer>().material.color.a);

			selectedUnitBubble.SetActive(true);
			selectedUnitCounter.SetActive(true);
			selectedUnitCounter.GetComponent<TextMesh>().text = totalSelectedUnit.ToString();
		}
		else
		{
			GetComponent<Renderer>().material.color = new Color(1f,
																  1f,
																    1f,
																      GetComponent<Renderer>().material.color.a);
			selectedUnitBubble.SetActive(false);
			selectedUnitCounter.SetActive(false);
		}
	}

	void increaseBasePopulation()
	{
		if (baseAlliance != baseSide.neutral)
		{
			if (baseCurrentPopulation < baseCapacity)
			{
				if (!gameManager.GameIsFinished)
				{
					// Past 1, one unit is added and the leftover fraction is dropped; at a speed
					// of 2 this adds a unit about every half second. Growth stops at capacity and
					// once gameManager.GameIsFinished is true.
					breedFactor += baseProductionSpeed*Time.deltaTime;
					if (breedFactor > 1)
					{
						baseCurrentPopulation += 1;
						breedFactor = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Double selection takes the whole population, and half selection takes half by integer
	/// division (7 gives 3); with neither flag, totalSelectedUnit is left unchanged.
	/// </summary>
	public void getTotalSelectedUnits()
	{
		if (isDoubleSelected)
		{
			totalSelectedUnit = baseCurrentPopulation;
		}
		else if (isHalfSelected)
		{
			totalSelectedUnit = (baseCurrentPopulation/2);
		}
	}

	void manageTroops()
	{
		// Cleared first so that one request sends at most one troop, even when no units are
		// available.
		canCreateTroops = false;

		if (totalSelectedUnit > 0)
		{
			print ("troops created");
			createTroop(globalTouchManager.objectTapped, globalTouchManager.selectedBase, totalSelectedUnit, troopMover.troopSide.player, "Player");

			// Sending every unit turns on goodRetreatBonus for two seconds.
			if (baseCurrentPopulation == totalSelectedUnit)
			{
				StartCoroutine(activateGoodRetreat());
			}

			// Units are removed only after the troop has been created with the full count.
			baseCurrentPopulation-= totalSelectedUnit;

		}
		else
		{
			print("there is no troop in the base. please wait a little ;)");
		}
	}

	/// <summary>
	/// Creates a troop of _power units of this base's kind, sent from _start at _target for _side;
	/// its name begins with _sideName. The caller takes the units out of the base.
	/// </summary>
	public void createTroop(GameObject _target, GameObject _start, int _power, troopMover.troopSide _side, string _sideName)
	{
		// Spawned at this base's position, not at _start's.
		GameObject troop = Instantiate(troops, transform.position, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
		troop.GetComponent<troopMover>().destination = _target.transform;
		troop.GetComponent<troopMover>().startPoint = _start.transform;
		troop.GetComponent<troopMover>().troopAlliance = _side;
		troop.GetComponent<troopMover>().troopPower = _power;

		switch (baseAppliance)
		{
			case baseType.ground:

				troop.name = _sideName + "GroundTroop_" + Random.Range(1, 10001).ToString();
				// Ground troops follow a path taken from this base's pathsToNodesInReach and get
				// null if none matches; aerial troops get no path and twice the speed.
				troop.GetComponent<troopMover>().pathToFollow = getPath(_target, _start);
				troop.GetComponent<troopMover>().speed = 1f;
				troop.GetComponent<troopMover>().troopAppliance = troopMover.troopType.ground;

			break;

			case baseType.aerial:
				
				troop.name = _sideName + "AerialTroop_" + Random.Range(1, 10001).ToString();
				troop.GetComponent<troopMover>().speed = 2f;
				troop.GetComponent<troopMover>().troopAppliance = troopMover.troopType.aerial;

			break;
		}
	}

	IEnumerator activateGoodRetreat()
	{
		goodRetreatBonus = true;

		yield return new WaitForSeconds(goodRetreatTimer);

		goodRetreatBonus = false;
	}

	/// <summary>
	/// The path is chosen where the path's fromNodeID equals the start base's node and its toNodeID
	/// equals the end base's. If no path matches, the result is null.
	/// </summary>
	public Transform getPath(GameObject _end, GameObject _start)
	{
		int startID = _start.GetComponent<baseManager>().nodeID;
		int endID = _end.GetComponent<baseManager>().nodeID;

		Transform tmpPath = null;

		for (int i = 0; i < pathsToNodesInReach.Length; i++)
		{
			if (pathsToNodesInReach[i].GetComponent<pathManager>().fromNodeID == startID && pathsToNodesInReach[i].GetComponent<pathManager>().toNodeID == endID)
			{
				// If several paths match, the last one in the array is used.
				tmpPath = pathsToNodesInReach[i].transform;
			}
		}

		return tmpPath;
	}

	IEnumerator deactiveShowingUnitsInsideBaseAfterAttack()
	{
		showPopulationAfterAttackFlag = false;

		yield return new WaitForSeconds(3f);

		showPopulationAfterAttack = false;
		showPopulationAfterAttackFlag = true;
	}

}

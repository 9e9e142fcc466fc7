/*
 * Drives one troop unit from its spawn to a target base and settles the encounter when it arrives.
 * Start waits briefly, marks the troop movable and runs init, which gathers path waypoints for
 * ground troops and sets material, scale, effects and side colour. Each FixedUpdate steps the
 * troop toward its next waypoint or straight at destination, turns a dummy toward the smoothed
 * heading and picks a sprite tile from its yaw. On arrival unloadAndDestroy either reinforces a
 * base of the troop's own side or calls resolvePostAttack, which reduces or flips the base,
 * updates the static gameManager tallies and the selection, and then destroys the troop. Update
 * keeps the power label current and removes the troop once troopPower is zero or less.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class troopMover : MonoBehaviour {

	/// <summary>
	/// troopSide decides which base side counts as the troop's own (player with captured, enemy
	/// with enemy, outlander with outlander); troopType picks movement, look and the defence
	/// multiplier.
	/// </summary>
	public enum troopSide{player, enemy, outlander};
	public enum troopType{ground, aerial};
	
	public Transform destination;
	public Transform startPoint;
	public Transform pathToFollow;
	/// <summary>
	/// Filled by init from the children of pathToFollow, in child order, for ground troops only;
	/// aerial troops never read it.
	/// </summary>
	public Transform[] waypoints;
	/// <summary>
	/// World units per second; each fixed step moves speed * Time.deltaTime, so speed 2 with a 0.02
	/// s step covers 0.04 units.
	/// </summary>
	public float speed;
	/// <summary>
	/// Unit count carried: shown on troopNumberIndicator, added to or pitted against a base on
	/// arrival, and the troop is destroyed when it reaches zero or less.
	/// </summary>
	public int troopPower;
	public troopSide troopAlliance;
	public troopType troopAppliance;
	
	public GameObject troopNumberIndicator;
	public GameObject troopBody;
	public GameObject rotationDummy;
	/// <summary>
	/// Effects switched off in init by type: trails for ground troops, smoke for aerial ones.
	/// </summary>
	public GameObject smokeFX;
	public GameObject trailFX_L;
	public GameObject trailFX_R;
	public GameObject baseCaptureFx;
	public GameObject retreatFX;
	
	public Material[] troopMaterials;
	
	private GameObject globalTouchManagerGO;
	
	/// <summary>
	/// Seconds of extra wait before moving; any value above zero routes activation through
	/// activate.
	/// </summary>
	private float startDelay;
	/// <summary>
	/// Gates all movement in setupTroopsMovement; false until Start or activate sets it, and set
	/// back to false on unload.
	/// </summary>
	private bool activeToMove = false;
	private Vector3 targetHeading;
	private Vector3 currentHeading;
	private Vector3 moveDirection;
	private int targetwaypoint;
	/// <summary>
	/// Arrival threshold in world units, measured in 3D after Y has been pinned to the sprite
	/// height, so waypoints and destination must sit within 0.1 of that height to count as reached.
	/// </summary>
	private float waypointRadius = 0.1f;
	/// <summary>
	/// When true, a player aerial troop arriving at a captured ground base adds its full power
	/// instead of half; internal, so it can be set from outside this class.
	/// </summary>
	internal bool isBackup = false;
	private bool faceHeading = true;
	/// <summary>
	/// Heading smoothing rate: the Lerp factor per fixed step is damping * deltaTime, 16 * 0.02 =
	/// 0.32 at a 0.02 s step, and Lerp clamps it at 1.
	/// </summary>
	private float damping = 16.00f;
	
	/// <summary>
	/// Scratch values for the sprite-sheet tile chosen each fixed step; index ends in 0 to 35 for
	/// the 6 x 6 sheets used here.
	/// </summary>
	private int index = 0;
	private Vector2 size;
	private float uIndex;
	private float vIndex;
	private Vector2 offset;
	
	/// <summary>
	/// Holds movement back for startDelay seconds, then enables it.
	/// </summary>
	IEnumerator activate(){
		yield return new WaitForSeconds(startDelay);
		activeToMove = true;
	}
	
	/// <summary>
	/// Runs as a coroutine: the 0.05 s wait delays activation and init, and until then FixedUpdate
	/// does nothing because activeToMove is still false.
	/// </summary>
	IEnumerator Start () {
		yield return new WaitForSeconds(0.05f);
		
		if(startDelay > 0.0f) StartCoroutine(activate());
		else activeToMove = true;
		
		// Looked up once here; resolvePostAttack uses it to clear the selection when the attacked
		// base is the tapped one.
		globalTouchManagerGO = GameObject.FindGameObjectWithTag("GlobalTouchManager");
		
		
		// init runs in the same resumption in which activeToMove is set, so no fixed step sees the
		// flag true before waypoints are filled.
		init();  
	}
	
	/// <summary>
	/// Sets the label, seeds currentHeading with the facing, builds the waypoint list and styles
	/// the body; the scale changes multiply the current scale, so running it more than once would
	/// compound them.
	/// </summary>
	void init() {
		troopNumberIndicator.GetComponent<TextMesh>().text = troopPower.ToString(); 
		currentHeading = transform.forward;
		if(troopAppliance == troopType.ground && pathToFollow) {
			// Sized to the child count and filled by iterating pathToFollow, which enumerates its
			// direct children in order.
			waypoints = new Transform[pathToFollow.childCount];
			int i=0;
			foreach(Transform t in pathToFollow) {
				waypoints[i++] = t;
			}
			
			// With an empty path the component disables itself, so Update and FixedUpdate stop and
			// the troop neither moves nor is removed at zero power.
			if (waypoints.Length <= 0 ) {
				Debug.Log("No waypoints on " + name);
				this.enabled = false;
			}
			
			targetwaypoint = 0;
		}
		
		// troopMaterials needs at least two entries: index 0 for ground troops, index 1 for aerial
		// ones.
		if(troopAppliance == troopType.ground) {
			troopBody.GetComponent<Renderer>().material = troopMaterials[0];
			troopBody.transform.localScale *= 1.15f;
			trailFX_L.SetActive(false);
			trailFX_R.SetActive(false);
		}
		else if(troopAppliance == troopType.aerial) {
			troopBody.GetComponent<Renderer>().material = troopMaterials[1];
			troopBody.transform.localScale *= 0.85f;
			smokeFX.SetActive(false);
		}
		
		// The colour is set after the material is assigned, because assigning replaces the
		// material and would drop an earlier colour.
		if(troopAlliance == troopSide.player) troopBody.GetComponent<Renderer>().material.color = Color.cyan;
		else if(troopAlliance == troopSide.enemy) troopBody.GetComponent<Renderer>().material.color = Color.red;
		else if(troopAlliance == troopSide.outlander) troopBody.GetComponent<Renderer>().material.color = new Color(1.0f, 0.6f, 0.0f, 1.0f);
	}
	
	/// <summary>
	/// The label follows troopPower every frame; Destroy at zero or less takes effect at the end of
	/// the frame.
	/// </summary>
	void Update () {
		troopNumberIndicator.GetComponent<TextMesh>().text = troopPower.ToString(); 
		
		if(troopPower <= 0) { 
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Ground and aerial troops use the same 6 x 6 tile layout and differ only in the height they
	/// are held at.
	/// </summary>
	void FixedUpdate () {
		if(troopAppliance == troopType.ground) setupTroopsMovement(troopAppliance, 6, 6, 0.21f); //the OffSet--0.21f--is to adjust the group images perfcetly on top of the 3d balls
		else setupTroopsMovement(troopAppliance, 6, 6, 0.25f); //the OffSet--0.25f--is to adjust the group images perfcetly on top of the 3d balls
	}

	/// <summary>
	/// Moves one step toward the current target, smooths the heading, picks a sprite tile from the
	/// yaw and checks for arrival; nothing happens until activeToMove is set.
	/// </summary>
	void setupTroopsMovement(troopType _type, int _xTiles, int _yTiles, float _yOffset) {
		if(activeToMove) {
			// Ground troops with a path head for the current waypoint; aerial troops, and ground
			// troops without a path, go straight at destination.
			if(_type == troopType.ground && pathToFollow) {
				moveDirection = waypoints[targetwaypoint].position - transform.position;
			}
			else {
				moveDirection = destination.position - transform.position;
			}
		
			// Normalising makes the step length independent of distance, and inside FixedUpdate
			// Time.deltaTime is the fixed step; a zero vector normalises to zero, so a troop
			// already on target stays put.
			moveDirection = moveDirection.normalized * Time.deltaTime * speed;
			// currentHeading lags behind the step direction, so the facing turns gradually at
			// waypoints instead of snapping.
			currentHeading = Vector3.Lerp(currentHeading, moveDirection, damping * Time.deltaTime);
		
		
			transform.position += moveDirection;
			if(faceHeading == true) {
				// LookAt on rotationDummy yields the yaw used below to pick a tile.
				rotationDummy.transform.LookAt(transform.position + currentHeading);
				
				// Each tile covers 10 degrees of yaw: yaw 95 gives 1 + 9 = 10; a yaw near 359
				// gives 36, which the modulo below wraps to 0.
				index = 1 + (int)(rotationDummy.transform.eulerAngles.y / 10);	
			
				int tileCount = _xTiles * _yTiles;
				float uSize = 1.0f / _xTiles;
				float vSize = 1.0f / _yTiles;
				index = index % tileCount;
				
				size = new Vector2(uSize, vSize);					
				// Tile 10 on a 6 x 6 sheet: column 10 % 6 = 4 and row 10 / 6 = 1, both integer
				// operations done before the float assignment.
				uIndex = index % _xTiles;
				vIndex = index / _yTiles;
				
				// Rows count down from the top because texture V starts at the bottom: tile 10
				// gives offset (4/6, 1 - 1/6 - 1/6 = 4/6); only the offset is set, the tile scale
				// is not set in this class.
				offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
				troopBody.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
				// Y is pinned to _yOffset after every step, so the body stays at a fixed height
				// whatever the heights of its targets.
				transform.position = new Vector3(transform.position.x, _yOffset, transform.position.z);
			}
		
			if(_type == troopType.ground && pathToFollow) {
				// Checked after moving; reaching the last waypoint resets the index and unloads at
				// destination, not at that waypoint.
				if(Vector3.Distance(transform.position, waypoints[targetwaypoint].position) <= waypointRadius) {
					targetwaypoint++;
					if(targetwaypoint >= waypoints.Length) {
						targetwaypoint = 0;
						unloadAndDestroy(destination.gameObject);
					}
				}
			}
			else {
				// Direct movers unload once within waypointRadius of destination.
				if(Vector3.Distance(transform.position, destination.position) <= waypointRadius) {
					unloadAndDestroy(destination.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Settles an attack on _dest: the defenders, weighted by fortification and _defenceMutliplyer,
	/// absorb _attPower; a non-negative remainder is scaled back and kept, while a negative one
	/// hands the base to the attacker's side with the excess as its new population.
	/// </summary>
	void resolvePostAttack(GameObject _dest, int _attPower, int _defenceMutliplyer, string _newName, string _newType) {
		// Alliance and population are read before anything changes, so the tallies below compare
		// against the base as it was before the attack.
		baseManager.baseSide _baseSide = _dest.GetComponent<baseManager>().baseAlliance;
		int _basePop = _dest.GetComponent<baseManager>().baseCurrentPopulation;
		int _baseFortification = _dest.gameObject.GetComponent<baseManager>().baseFortification;
		
		// With goodRetreatBonus the attacker loses half its power before the fight; the retreat
		// tally rises and a text shows the halved value.
		if(_dest.gameObject.GetComponent<baseManager>().goodRetreatBonus) {
			// Odd powers round up; 7 becomes 4.
			_attPower = (int)Mathf.Ceil(_attPower / 2f);
			gameManager.successfullRetreat ++ ;
			createRetreatTextMesh(_dest.gameObject, _attPower);
		}
		
		// Integer arithmetic, so Ceil leaves the result unchanged: population 8, fortification 2,
		// multiplier 2, attack 7 gives 8 * 2 * 2 - 7 = 25.
		_dest.gameObject.GetComponent<baseManager>().baseCurrentPopulation = (int) Mathf.Ceil(_basePop * _baseFortification * _defenceMutliplyer - _attPower);
		
		// Zero counts as a hold: the base keeps its side with no units left.
		if(_dest.gameObject.GetComponent<baseManager>().baseCurrentPopulation >= 0) {// save base from ownership_change
			
			// If this base is the currently tapped object, the selection is cleared before its
			// population is rescaled.
			if(_dest.gameObject.name == globalTouchManager.objectTapped.name) {
				globalTouchManagerGO.GetComponent<globalTouchManager>().deactiveSelection();
			}
			
			// Scales the survivors back to real units; the product must not be zero. From the example
			// above, 25 / 4 = 6.
			_dest.gameObject.GetComponent<baseManager>().baseCurrentPopulation /= _baseFortification * _defenceMutliplyer;	//for additional safety	
			// Losses are counted as the population drop, 8 - 6 = 2 in the example; player attacks
			// add to destroyed units, enemy and outlander attacks add to lost units only when the
			// base was a captured one.
			if(troopAlliance == troopSide.player) {
				showUnitsInsideBaseForGlance(_dest.gameObject);
				gameManager.unitDestroyed += _basePop - _dest.gameObject.GetComponent<baseManager>().baseCurrentPopulation;
			}
			
			else if(troopAlliance == troopSide.enemy && _baseSide == baseManager.baseSide.captured) {
				gameManager.unitLost += _basePop - _dest.gameObject.GetComponent<baseManager>().baseCurrentPopulation;
			}
			
			else if(troopAlliance == troopSide.outlander && _baseSide == baseManager.baseSide.captured) {
				gameManager.unitLost += _basePop - _dest.gameObject.GetComponent<baseManager>().baseCurrentPopulation;
			}
		}
		else { //dest GO will be converted into new custom base
			// On a capture the tapped base also hides its selection bubble and unit counter.
			if(_dest.gameObject.name == globalTouchManager.objectTapped.name) {
				globalTouchManagerGO.GetComponent<globalTouchManager>().deactiveSelection();
				_dest.gameObject.GetComponent<baseManager>().selectedUnitBubble.SetActive(false);
				_dest.gameObject.GetComponent<baseManager>().selectedUnitCounter.SetActive(false);
			}
			
			// A player capture counts the whole former garrison as destroyed; enemy and outlander
			// captures count a lost base and lost units only when the base was captured before.
			if(troopAlliance == troopSide.player) {
				gameManager.baseCaptured ++ ;
				gameManager.unitDestroyed += _basePop;
				_dest.gameObject.GetComponent<baseManager>().baseAlliance = baseManager.baseSide.captured;
			}
			else if(troopAlliance == troopSide.enemy) {
				if(_baseSide == baseManager.baseSide.captured) {
					gameManager.baseLost ++ ;
					gameManager.unitLost += _basePop;
				}
				_dest.gameObject.GetComponent<baseManager>().baseAlliance = baseManager.baseSide.enemy;
			}
			else if(troopAlliance == troopSide.outlander) {
				if(_baseSide == baseManager.baseSide.captured) {
					gameManager.baseLost ++ ;
					gameManager.unitLost += _basePop;
				}
				_dest.gameObject.GetComponent<baseManager>().baseAlliance = baseManager.baseSide.outlander;
			}
			// Setting a component's name renames its GameObject; Random.Range(1, 100000) gives 1
			// to 99999, and the new name also changes what the objectTapped name check matches.
			_dest.gameObject.GetComponent<baseManager>().name = "__" + _newName + _newType + "Base_" + Random.Range(1, 100000);
			// The negative remainder becomes the new garrison without being divided back: 5 * 1 *
			// 2 - 12 = -2 gives 2.
			_dest.gameObject.GetComponent<baseManager>().baseCurrentPopulation = Mathf.Abs(_dest.gameObject.GetComponent<baseManager>().baseCurrentPopulation);
			// Runs after baseAlliance has changed, so the material set picked is the new owner's.
			updateBaseMaterial(_dest.gameObject, _dest.gameObject.GetComponent<baseManager>().baseFortification);
			Instantiate(baseCaptureFx, _dest.transform.position, _dest.transform.rotation);
		}	
	}

	/// <summary>
	/// Applies arrival: each condition fixes troop side, base side, base type and troop type, so at
	/// most one branch runs. Same-side bases are reinforced, full power when types match and half
	/// rounded up when they differ; any other base goes to resolvePostAttack with multiplier 1 for
	/// matching types and 2 otherwise. The troop is then destroyed.
	/// </summary>
	void unloadAndDestroy(GameObject _targetBase) {
		print("We have " + troopPower + " unit inside and have reached to our destinaton base: " + _targetBase.name + ". What's next?");
		
		// Read once before the branches, so a base flipped by resolvePostAttack cannot match a
		// later branch; _targetBase is only read, while the writes go through destination, which
		// the shown callers pass as _targetBase.
		baseManager.baseSide _destinationBaseAlliance = _targetBase.GetComponent<baseManager>().baseAlliance;
		baseManager.baseType _destinationBaseAppliance = _targetBase.GetComponent<baseManager>().baseAppliance;
		
		//PLAYER
		//player attacked on ANY CAPTURED BASE, while attacker is GROUND TYPE (ground on captured base is good)
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += troopPower;
		}
		//player attacked on ANY CAPTURED BASE, while attacker is AERIAL TYPE (aerial on captured base is ok, but not as good as ground)
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			// A backup aerial troop adds its full power; otherwise half rounded up, so 5 adds 3.
			if(isBackup) destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += troopPower;
			else destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += (int)(Mathf.Ceil(troopPower / 2f)); //capture current base with half the soldiers
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += (int)(Mathf.Ceil(troopPower / 2f)); //send half units to add to current base population
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += troopPower;
		}
		
		//player attacked on NEUTRAL BASE
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			// Neutral, enemy and outlander bases are handled alike; mismatched types double the
			// defenders' weight in resolvePostAttack.
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Ground");
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Ground");
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Aerial");
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Aerial");
		}
		
		//player attacked on ENEMY BASE
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Ground");
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Ground");
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Aerial");
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Aerial");
		}
		
		//player attacked on OUTLANDER BASE
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Ground");
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Ground");
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Player", "Aerial");
		}
		if(troopAlliance == troopSide.player && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Player", "Aerial");
		}
		
		///////////////////////////////////////////////////////////////////////////////////////
		////////////////////////////////////ENEMY STARTS///////////////////////////////////////
		//ENEMY
		//enemy attacked on ANY CAPTURED BASE
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			// Enemy troops treat the player's captured bases like any foreign base.
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Ground");
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Ground");
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Aerial");
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Aerial");
		}
		
		//ENEMY attacked on ANY OUTLANDER BASE
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Ground");
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Ground");
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Aerial");
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Aerial");
		}
		
		///ENEMY attacked on NEUTRAL BASE
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Ground");
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Ground");
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Enemy", "Aerial");
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Enemy", "Aerial");
		}
	
		///ENEMY attacked on ENEMY BASE
		//ENEMY reached its OWN BASE, while attacker is GROUND TYPE (ground on own base is good)
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			// Enemy and outlander troops reinforce their own bases by the same rules as the
			// player, without the isBackup exception.
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += troopPower;
		}
		//ENEMY reached its OWN BASE, while attacker is AERIAL TYPE (aerial on own base is ok, but not as good as ground)
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += (int)(Mathf.Ceil(troopPower / 2f)); //capture current base with half the soldiers
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += (int)(Mathf.Ceil(troopPower / 2f)); //send half units to add to current base population
		}
		if(troopAlliance == troopSide.enemy && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += troopPower;
		}
		
		////////////////////////////////////ENEMY ENDS///////////////////////////////////////////
		///////////////////////////////////////////////////////////////////////////////////////
		
		
		////////////////////////////////////OUTLANDER STARTS///////////////////////////////////////
		///OUTLANDER
		//OUTLANDER attacked on ANY CAPTURED BASE
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Ground");
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Ground");
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Aerial");
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.captured && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Aerial");
		}
		
		///OUTLANDER attacked on OUTLANDER BASE
		//OUTLANDER reached its OWN BASE, while attacker is GROUND TYPE (ground on own base is good)
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += troopPower;
		}
		//OUTLANDER reached its OWN BASE, while attacker is AERIAL TYPE (aerial on own base is ok, but not as good as ground)
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += (int)(Mathf.Ceil(troopPower / 2f)); //capture current base with half the soldiers
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += (int)(Mathf.Ceil(troopPower / 2f)); //send half units to add to current base population
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.outlander && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			destination.gameObject.GetComponent<baseManager>().baseCurrentPopulation += troopPower;
		}
		////OUTLANDER attacked on NEUTRAL BASE
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Ground");
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Ground");
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Aerial");
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.neutral && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Aerial");
		}
		
		///OUTLANDER attacked on ENEMY BASE
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Ground");
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.ground && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Ground");
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.ground) {
			resolvePostAttack(destination.gameObject, troopPower, 2, "Outlander", "Aerial");
		}
		if(troopAlliance == troopSide.outlander && _destinationBaseAlliance == baseManager.baseSide.enemy && _destinationBaseAppliance == baseManager.baseType.aerial && troopAppliance == troopType.aerial) {
			resolvePostAttack(destination.gameObject, troopPower, 1, "Outlander", "Aerial");
		}
		////////////////////////////////////OUTLADER ENDS///////////////////////////////////////////
		//////////////////////////////////////////////////////////////////////////////////////////		
		// Destroy waits for the end of the frame; a second fixed step in this frame must not unload again.
		activeToMove = false;
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Spawns retreatFX at the base, turned 90 degrees about X, and sets its text to the given unit
	/// count.
	/// </summary>
	void createRetreatTextMesh(GameObject _targetBase, int _unitDestroyed) {
		GameObject retreatTextMesh = Instantiate(retreatFX, _targetBase.transform.position, Quaternion.Euler(90, 0, 0));
        retreatTextMesh.name = "RetreatText";
		retreatTextMesh.GetComponent<globalTextMeshManager>().textOutput = _unitDestroyed + " Killed in Retreat!";
	}
	
	/// <summary>
	/// Returns the last path in _start's pathsToNodesInReach whose fromNodeID is _start's node and
	/// toNodeID is _end's node, or null when none matches.
	/// </summary>
	Transform getPath(GameObject _end, GameObject _start) {
		int _baseNodeID = _start.GetComponent<baseManager>().nodeID;
		int _targetNodeID = _end.GetComponent<baseManager>().nodeID;
		Transform _bestPath = null;
		
		for (int i=0; i < _start.GetComponent<baseManager>().pathsToNodesInReach.Length; i++) {
			if(_start.GetComponent<baseManager>().pathsToNodesInReach[i].GetComponent<pathManager>().fromNodeID == _baseNodeID && _start.GetComponent<baseManager>().pathsToNodesInReach[i].GetComponent<pathManager>().toNodeID == _targetNodeID) {
				_bestPath = _start.GetComponent<baseManager>().pathsToNodesInReach[i].transform;
			}
		}
		return _bestPath;
	}
	
	void showUnitsInsideBaseForGlance(GameObject _destinationBase) {
		_destinationBase.GetComponent<baseManager>().showPopulationAfterAttack = true;
	}
	
	/// <summary>
	/// Picks the base material from the set for its current side: levels 1, 2 and 3 map to indices
	/// 0, 2 and 4 for ground bases and 1, 3 and 5 for aerial ones, so each array interleaves six
	/// entries.
	/// </summary>
	void updateBaseMaterial(GameObject _targetBase, int _level) {
		baseManager.baseSide _alliance = _targetBase.GetComponent<baseManager>().baseAlliance;
		baseManager.baseType _type = _targetBase.GetComponent<baseManager>().baseAppliance;
		
		int _i = 0;
		
		// A neutral side has no case, so the material is left unchanged.
		switch(_alliance)
		{
			case baseManager.baseSide.captured:
					if(_type == baseManager.baseType.ground) {
						// Any level outside 1 to 3 leaves _i at 0, the first ground material.
						if(_level == 1) _i = 0;
						else if(_level == 2) _i = 2;
						else if(_level == 3) _i = 4;
						
						_targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().capturedBaseMeterial[_i];
					}
					else {
						if(_level == 1) _i = 1;
						else if(_level == 2) _i = 3;
						else if(_level == 3) _i = 5;
						
						_targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().capturedBaseMeterial[_i];
					}
			break;
			
			case baseManager.baseSide.enemy:
					if(_type == baseManager.baseType.ground) {
						if(_level == 1) _i = 0;
						else if(_level == 2) _i = 2;
						else if(_level == 3) _i = 4;
						
						_targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().enemyBaseMeterial[_i];
					}
					else {
						if(_level == 1) _i = 1;
						else if(_level == 2) _i = 3;
						else if(_level == 3) _i = 5;
						
						_targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().enemyBaseMeterial[_i];
					}
			break;
			
			case baseManager.baseSide.outlander:
					if(_type == baseManager.baseType.ground) {
						if(_level == 1) _i = 0;
						else if(_level == 2) _i = 2;
						else if(_level == 3) _i = 4;
						
						_targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().outlanderBaseMeterial[_i];
					}
					else {
						if(_level == 1) _i = 1;
						else if(_level == 2) _i = 3;
						else if(_level == 3) _i = 5;
						
						_targetBase.GetComponent<Renderer>().material = _targetBase.GetComponent<baseManager>().outlanderBaseMeterial[_i];
					}
			break;	
		}
	}
}

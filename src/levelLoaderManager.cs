/*
 * Drives the screen shown before a level. It fills the title and description from PlayerPrefs,
 * lays out up to three bonus cells from the saved bonus IDs, and reacts to taps. Each Update
 * starts a touchManager coroutine, which handles a released tap on _Market (the market panel
 * slides in) or _Start (the saved level loads after a delay). bonusInfoTapManager shows help text
 * while a cell is pressed, and Update hides it again once nothing is held. Escape loads the scene
 * named by previousLevel.
 */
using UnityEngine;
using System.Collections;

public class levelLoaderManager : MonoBehaviour {
	
	int selectedLevel;
	string selectedLevelString;
	string levelTitleText; 
	string levelFullDescriptionText; 
	
	public GameObject marketButton, levelTitle, levelFullDescription, levelAvailableBonusText; 
	public GameObject[] bonusCells;
	public Material[] bonusMaterials;  
	public GameObject bonusHelpers, bonusHelperText; 
	
	/// <summary>
	/// Packs the three saved bonus IDs into x, y and z. A component of 0 means that slot is empty.
	/// </summary>
	Vector3 levelBonusesText; 
	
	public AudioClip menuClickSfx; 
	
	public bool guiOff; 
	
	void Start () { 
		guiOff = false; 
		selectedLevelString = PlayerPrefs.GetString("levelToLoad");
		levelTitleText = PlayerPrefs.GetString("levelToLoadName");
		levelTitle.GetComponent<TextMesh>().text = levelTitleText;
		levelFullDescriptionText = PlayerPrefs.GetString("levelToLoadDescription");
		levelFullDescription.GetComponent<TextMesh>().text = levelFullDescriptionText;
		
		levelBonusesText = new Vector3(PlayerPrefs.GetInt("levelToLoadBonus_0"),
		                               PlayerPrefs.GetInt("levelToLoadBonus_1"),
		                               PlayerPrefs.GetInt("levelToLoadBonus_2"));
		
		// With no bonus at all, the label and all three cells are hidden.
		if(levelBonusesText == new Vector3(0,0,0)) {
			levelAvailableBonusText.active = false; 
			for(int i=0; i<3; i++) {
				bonusCells[i].active = false;
			}
			
		}else {
			if(levelBonusesText.x != 0) {
				// bonusMaterials is indexed by bonus ID minus one.
				bonusCells[0].GetComponent<Renderer>().material = bonusMaterials[(int)levelBonusesText.x-1]; 
				bonusCells[0].transform.position = new Vector3(0f, bonusCells[0].transform.position.y, bonusCells[0].transform.position.z);
			} else {
				// Slot 0 emptied in the market: hidden like slots 1 and 2, as its help (ID 0) throws.
				bonusCells[0].SetActive(false);
			}
			// Later branches move cells placed by earlier ones. With the first two filled, the
			// cells sit at x = -1.25 and 1.25; with all three, at -2.5, 0 and 2.5. A lone first
			// cell stays at 0.
			if(levelBonusesText.y != 0) {
				bonusCells[1].GetComponent<Renderer>().material = bonusMaterials[(int)levelBonusesText.y-1];
				bonusCells[0].transform.position = new Vector3(-1.25f, bonusCells[0].transform.position.y, bonusCells[0].transform.position.z);
				bonusCells[1].transform.position = new Vector3(1.25f, bonusCells[1].transform.position.y, bonusCells[1].transform.position.z);
			} else {
				// Hidden both by zero alpha and by being deactivated.
				bonusCells[1].GetComponent<Renderer>().material.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
				bonusCells[1].SetActive(false); 
			}
			if(levelBonusesText.z != 0) {
				bonusCells[2].GetComponent<Renderer>().material = bonusMaterials[(int)levelBonusesText.z-1]; 
				bonusCells[0].transform.position = new Vector3(-2.5f, bonusCells[0].transform.position.y, bonusCells[0].transform.position.z);
				bonusCells[1].transform.position = new Vector3(0f, bonusCells[1].transform.position.y, bonusCells[1].transform.position.z);
				bonusCells[2].transform.position = new Vector3(2.5f, bonusCells[2].transform.position.y, bonusCells[2].transform.position.z);
			} else {
				bonusCells[2].GetComponent<Renderer>().material.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
				bonusCells[2].SetActive(false);
			}
		}
	}

	Ray ray;
	RaycastHit hitInfo;
	GameObject objectTapped;
	
	public GameObject ingameMarketPlane; 
	
	void Update () { 
		// A new coroutine starts every frame. It ends at once unless a touch or click was released
		// this frame.
		StartCoroutine(touchManager());
		bonusInfoTapManager (); 
		// The help panel stays up only while a touch or the left button is held.
		if(Input.touchCount == 0 && (!Input.GetMouseButton(0))) {
			bonusHelpers.SetActiveRecursively(false);
		}
	}
	
	IEnumerator touchManager () {
		
		// FIRST PART FOR INGAME CONTROL FEATURE
		if(Input.touches.Length>0 && Input.touches[0].phase == TouchPhase.Ended) { 
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}
		else if(Input.GetMouseButtonUp(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}
		else { 
			yield break;
		}
		
		
		if(Physics.Raycast(ray, out hitInfo)) { 
			objectTapped = hitInfo.transform.gameObject; 
			
			// After a 0.15 s delay, guiOff is set and the market panel slides in.
			if(objectTapped.name == "_Market") { 
				playSFX(menuClickSfx); 
				yield return new WaitForSeconds(0.15f);
				guiOff = true; 
				StartCoroutine(activateInGameMarketPlane());
			}
			
			if(objectTapped.name == "_Start") { 
				playSFX(menuClickSfx); 
				// Sets nowLoading.canFade and guiOff, then loads the level named by levelToLoad
				// two seconds later.
				nowLoading.canFade = true; 
				guiOff = true; 
				yield return new WaitForSeconds(2.0f);
				Application.LoadLevel(selectedLevelString);
			}
			
		}
	}
	
	IEnumerator activateInGameMarketPlane () {
		
		// The market button stays off during the slide and for a further 0.5 s, so a second tap
		// cannot start another slide meanwhile.
		marketButton.GetComponent<BoxCollider>().enabled= false; 
		float t = 0.0f;
		while(t <= 1.0f) {
			// At 3.7 per second the slide takes about 0.27 s, easing x from 30 to 0, the reverse
			// of slidePlaneOut in inGameMarketManager.
			t += Time.deltaTime * 3.7f;
			ingameMarketPlane.transform.localPosition = new Vector3(Mathf.SmoothStep(30, 0, t),
			                                                        ingameMarketPlane.transform.localPosition.y,
			                                                        ingameMarketPlane.transform.localPosition.z);
			yield return 0;
		}
		
		yield return new WaitForSeconds(0.5f);
		
		marketButton.GetComponent<BoxCollider>().enabled = true; 
	}
	
	void bonusInfoTapManager () {
		
		// Unlike touchManager, this reacts to a touch beginning or to the mouse being held, so
		// help shows while pressing.
		if(Input.touches.Length>0 && Input.touches[0].phase == TouchPhase.Began) { 
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}
		else if(Input.GetMouseButton(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}
		else {
			return; 
		}
		
		if(Physics.Raycast(ray, out hitInfo)) { 
			
			switch(hitInfo.transform.gameObject.name) {
			case "bonusCell_1":
				// Cell names count from 1 while the vector components are slots 0 to 2.
				bonusHelperText.GetComponent<TextMesh>().text = bonusInfoHolder.getBonusInfo((int)levelBonusesText.x);
				bonusHelpers.SetActiveRecursively(true); 
				break;
			case "bonusCell_2":
				bonusHelperText.GetComponent<TextMesh>().text = bonusInfoHolder.getBonusInfo((int)levelBonusesText.y);
				bonusHelpers.SetActiveRecursively(true); 
				break;
			case "bonusCell_3":
				bonusHelperText.GetComponent<TextMesh>().text = bonusInfoHolder.getBonusInfo((int)levelBonusesText.z);
				bonusHelpers.SetActiveRecursively(true); 
				break; 
			}
			
		}
		
		
	}
	
	void playSFX(AudioClip _sfx) {
		GetComponent<AudioSource>().clip = _sfx; 
		if(!GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().Play();
	}

	void LateUpdate () {
		
		if (Input.GetKeyDown(KeyCode.Escape)) { 
			if(PlayerPrefs.GetString("previousLevel") != null) {
				Application.LoadLevel(PlayerPrefs.GetString("previousLevel"));
			} else {
				print("I really don't know how you get here!!!");
			}
			
		}
	}
}

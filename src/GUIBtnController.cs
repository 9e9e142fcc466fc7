/*
 * Runs three tappable special-ability slots whose bonus IDs are 1-based: ID n shows
 * iconMaterials[n-1], and 0 marks an empty slot. Awake decides which slots are active and which ID
 * each holds, from the PlayerPrefs keys "levelToLoadBonus_0" to "_2" in campaign mode or from
 * fixed IDs otherwise. Start then gives each active button its icon. Each frame TapManager
 * raycasts from a finished tap, and a hit on an active slot spends it and raises the matching flag
 * in bonusManager.bonusIdActiveState. masterReset re-reads the stored IDs and restores the slots.
 */
using UnityEngine;

public class GUIBtnController : MonoBehaviour {
	public GameObject[] GUISpecialBtns;
	public GameObject[] GUISpecialBtnBGs;
	public	int[]	buttonsBonusID;
	public	Material[] iconMaterials;
	public bool[] buttonsActiveState;
	RaycastHit hitInfo;
	Ray ray;
	GameObject objectHit;
	
	// Use this for initialization
	void Awake () {
		// In campaign mode all three slots are hidden first, and then only slots with a stored ID
		// are shown again, so every array needs at least three entries.
		if(gameManager.isCampaign)
		{
			for (int i = 0; i < 3; i++)
			{
				GUISpecialBtns[i].SetActive(false);
				GUISpecialBtnBGs[i].SetActive(false);
				buttonsActiveState[i] = false;
			}

			for (int i = 0; i < 3; i++)
			{
				// A stored value of 0 marks an empty slot, and PlayerPrefs.GetInt also returns 0
				// for a missing key.
				if(PlayerPrefs.GetInt("levelToLoadBonus_" +i)!=0)
				{
					buttonsBonusID [i] = PlayerPrefs.GetInt ("levelToLoadBonus_" + i);

					GUISpecialBtns[i].SetActive(true);
					GUISpecialBtnBGs[i].SetActive(true);
					buttonsActiveState[i] = true;
				}
			}
		}

		else {

			// Outside campaign mode the IDs are fixed at 6, 7 and 1, so Start uses
			// iconMaterials[5], [6] and [0].
			buttonsBonusID [0] = 6;
			buttonsBonusID [1] = 7;
			buttonsBonusID [2] = 1;
			buttonsActiveState [0] = true;
			buttonsActiveState [1] = true;
			buttonsActiveState [2] = true;

		}
    }

	void masterReset()
	{
		print ("Reset calls from other scripts");
		buttonsBonusID[0] = PlayerPrefs.GetInt("levelToLoadBonus_0");
		buttonsBonusID[1] = PlayerPrefs.GetInt("levelToLoadBonus_1");
		buttonsBonusID[2] = PlayerPrefs.GetInt("levelToLoadBonus_2");

		// Each slot is handled the same way. A nonzero ID shows the button and its background,
		// restores full opacity, swaps in the icon and re-enables the collider. For ID 0 only the
		// button is hidden and the background is left as it was.
		if (buttonsBonusID[0] !=0) {
			GUISpecialBtns [0].SetActive (true);
			GUISpecialBtnBGs [0].SetActive (true);
			buttonsActiveState [0] = true;
			GUISpecialBtns [0].GetComponent<Renderer> ().material.color = new Color (1, 1, 1, 1);
			GUISpecialBtns [0].GetComponent<Renderer> ().material = iconMaterials [buttonsBonusID [0] - 1];
			GUISpecialBtns [0].GetComponent<BoxCollider> ().enabled = true;
		} else {
			GUISpecialBtns[0].SetActive(false);
		}

		if(buttonsBonusID[1]!=0)
		{
			GUISpecialBtns [1].SetActive (true);
			GUISpecialBtnBGs [1].SetActive (true);
			buttonsActiveState [1] = true;
			GUISpecialBtns [1].GetComponent<Renderer> ().material.color = new Color (1, 1, 1, 1);
			GUISpecialBtns [1].GetComponent<Renderer> ().material = iconMaterials [buttonsBonusID [1] - 1];
			GUISpecialBtns [1].GetComponent<BoxCollider> ().enabled = true;

		}
		else{
			GUISpecialBtns[1].SetActive(false);
		}

		if(buttonsBonusID[2]!=0)
		{
			GUISpecialBtns [2].SetActive (true);
			GUISpecialBtnBGs [2].SetActive (true);
			buttonsActiveState [2] = true;
			GUISpecialBtns [2].GetComponent<Renderer> ().material.color = new Color (1, 1, 1, 1);
			GUISpecialBtns [2].GetComponent<Renderer> ().material = iconMaterials [buttonsBonusID [2] - 1];
			GUISpecialBtns [2].GetComponent<BoxCollider> ().enabled = true;
			
		}
		else{
			GUISpecialBtns[2].SetActive(false);
		}

		print ("Reset Done!");
	}

	void Start () {
		// The loop runs to GUISpecialBtns.Length, so buttonsActiveState, buttonsBonusID and
		// iconMaterials must cover that many slots or bonus IDs.
		for(int i =0;i<GUISpecialBtns.Length;i++)
		{
			if(buttonsActiveState[i])
			{
				GUISpecialBtns [i].GetComponent<Renderer> ().material = iconMaterials [buttonsBonusID [i] - 1];
				GUISpecialBtns [i].GetComponent<Renderer> ().material.color = new Color (1, 1, 1, 1);
				GUISpecialBtns [i].GetComponent<BoxCollider> ().enabled = true;
			}
		
		}
	}
	void Update () {
		TapManager ();
	}

	void TapManager()
	{
		// Only a touch that ended this frame or a mouse release counts as a tap, so holding down
		// does not fire on every frame.
		if (Input.touches.Length > 0 && Input.touches [0].phase == TouchPhase.Ended) {
			ray = Camera.main.ScreenPointToRay (Input.touches [0].position);
		} else if (Input.GetMouseButtonUp (0)) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		} else {
			return;
		}
		// The hit object's name decides the slot, and hits on any other object are ignored.
		if (Physics.Raycast (ray, out hitInfo)) {
			objectHit = hitInfo.transform.gameObject;
			
			switch(objectHit.name)
			{
			case "SpecialBtn_0":
			{
				if(buttonsActiveState[0] && !gameManager.GameIsFinished)
				{
					// The stored ID is converted to a zero-based index here, so ID 6 becomes index
					// 5.
					specialButtonsActivated(0,buttonsBonusID[0]-1);
				}
				break;
			}
			case "SpecialBtn_1":
			{
				if(buttonsActiveState[1] && !gameManager.GameIsFinished)
				{
					specialButtonsActivated(1,buttonsBonusID[1]-1);
				}
				break;
			}
			case "SpecialBtn_2":
			{
				if(buttonsActiveState[2] && !gameManager.GameIsFinished)
				{
					specialButtonsActivated(2,buttonsBonusID[2]-1);
				}
				
				break;
			}
			}
		}
	}


	void specialButtonsActivated(int _btnIndex,int _bonusID)
	{
		print("SpecialButton "+_btnIndex+" Tapped.....// Used BonusID: "+_bonusID);
		// An index of -1 only comes from an empty slot with ID 0, and then nothing changes.
		if(_bonusID!=-1)
		{
			// Setting alpha to 0.2 dims the spent icon. With the collider off and the state false,
			// the slot cannot be used again until masterReset restores it.
			GUISpecialBtns[_btnIndex].GetComponent<Renderer>().material.color = new Color(1, 1, 1,0.2f);
			GUISpecialBtns[_btnIndex].GetComponent<BoxCollider>().enabled = false;
			buttonsActiveState[_btnIndex] = false;
			bonusManager.bonusIdActiveState[_bonusID] = true;
		}

    }

	
}

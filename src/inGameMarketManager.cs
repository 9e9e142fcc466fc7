/*
 * Runs a market panel where the player puts up to three purchased bonuses into slots, compares the
 * cart total with saved money, and confirms or cancels. Each Update first handles a released tap
 * or click by raycasting and switching on the hit object's name, then recomputes the cart from the
 * three slot values. availableSlots and mainBonusIconsValue move together: a free slot has flag
 * true and value 0. Confirming saves the new money and the three bonus IDs to PlayerPrefs, then
 * reloads the loader scene or slides the panel away, which empties the slots.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class inGameMarketManager : MonoBehaviour {

	/*
	 * Power Up Real Values:
	 * value = 1: Spy V.1
	 * value = 2: Spy V.2
	 * value = 3: Fortification V.1
	 * value = 4: Fortification V.2
	 * value = 5: FastGrow V.1
	 * value = 6: FastGrow V.2
	 * value = 7: Reinforcement V.1
	 * value = 8: Reinforcement V.2
	 * value = 9: Enemy Base Shrinker
	 * value = 10: Enemy Fortify Destroyer
	 * value = 11: Aerial Bombardment
	 * value = 12: Ground Mortar
	 * value = 13: Crazy Attack
	 * value = 14: Aid from Heaven
	 * value = 15: EMP-Bomb
	 * value = 16: Double Time
	 * value = 17: Pull Over
	 * value = 18: Mind Freezer
	 */

	int[] bonusPrices;

	/*
	 * main Bonus Slots:
	 * value = 0: No Bonus Taken
	 * value = 1->18: Same Power Ups!!
	 */

	public GameObject[] mainBonusIcons;
	/// <summary>
	/// Bonus ID in each of the three slots, 0 when empty. A filled value also indexes
	/// selectableItems and selectableItemMaterials at value minus one.
	/// </summary>
	public int[] mainBonusIconsValue;

	/*
	 * In Game Selection Frame on the Bonus Selector GUI
	 */

	public GameObject ingameSelectionFrame;
	public GameObject availableMoneyText;
	public GameObject selectedItemsPriceText;

	/// <summary>
	/// userMoney mirrors the saved money and userCart is the sum of the slot prices. balance is
	/// only computed when OK is tapped.
	/// </summary>
	int userMoney, userCart, balance;

	/// <summary>
	/// Item i stands for bonus ID i+1, while its purchase flag is read from the key
	/// bonus_i_is_purchased.
	/// </summary>
	public GameObject[] selectableItems;
	public Material[] selectableItemMaterials;
	public Material isFreeMaterial;
	/// <summary>
	/// Three flags, true while the matching slot is free.
	/// </summary>
	public bool[] availableSlots;

	int[] selectedItems;

	Ray ray;
	RaycastHit hitInfo;
	GameObject objectHit;
	
	public GameObject mainMarketButton; 

	public AudioClip selectSfx, deselectSfx, cancelSfx, okSfx, insufficientCreditSfx; 

	/// <summary>
	/// Builds a 19-entry price table on each call. Index 0 stands for an empty slot and costs 0, so
	/// calculateUserCart can add all three slots without checking them. Valid IDs are 0 to 18.
	/// </summary>
	int getBonusPrice (int _bonusID)  {
		bonusPrices = new int[19];
		
		bonusPrices[0] = 0;  // $$
		bonusPrices[1] = 200;  // $$
		bonusPrices[2] = 1400; // $$
		bonusPrices[3] = 310;  // $$
		bonusPrices[4] = 700;  // $$
		bonusPrices[5] = 150;  // $$
		bonusPrices[6] = 420;  // $$
		bonusPrices[7] = 350; // $$
		bonusPrices[8] = 840;  // $$
		bonusPrices[9] = 300;  // $$
		bonusPrices[10] = 490;  // $$
		bonusPrices[11] = 660;  // $$
		bonusPrices[12] = 520;  // $$
		bonusPrices[13] = 2200;  // $$
		bonusPrices[14] = 1000;  // $$
		bonusPrices[15] = 1800;  // $$
		bonusPrices[16] = 400;  // $$
		bonusPrices[17] = 400;  // $$
		bonusPrices[18] = 620;  // $$

		return bonusPrices[_bonusID];  
	}

	void Start() { 
		// Parks the selection frame at x = 100, away from the items, until one is picked.
		ingameSelectionFrame.transform.position = new Vector3(100.0f,
		                                                      ingameSelectionFrame.transform.position.y,
		                                                      ingameSelectionFrame.transform.position.z);
		
		// Read once here; slidePlaneOut reads it again, so money saved by a confirm is shown the
		// next time.
		userMoney = PlayerPrefs.GetInt("userMoney");
		
		initBonuses();
	}

	void initBonuses () {

		// Greys out and blocks taps on every item whose purchase flag is not 1. A key that was
		// never set reads as 0 and counts as not purchased.
		for(int i=0;i<selectableItems.Length; i++) {
			if(PlayerPrefs.GetInt("bonus_"+i+"_is_purchased") != 1) {
				selectableItems[i].GetComponent<BoxCollider>().enabled = false; 
				selectableItems[i].GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
			}
		}

	}
	
	void Update() { 
		tapManager(); 
		// Runs after tapManager, so the totals shown already include any slot change from this
		// frame's tap.
		calculateUserCart();
	}

	void calculateUserCart() {
		// Example: slots holding 1 and 3 plus an empty slot give 200 + 310 + 0 = 510.
		userCart = (getBonusPrice(mainBonusIconsValue[0])+
		            getBonusPrice(mainBonusIconsValue[1])+
		            getBonusPrice(mainBonusIconsValue[2]));
		
		selectedItemsPriceText.GetComponent<TextMesh>().text = userCart.ToString(); 
		availableMoneyText.GetComponent<TextMesh>().text = userMoney.ToString(); 
	}

	void tapManager () {
		
		// Only the release of the first touch or of the left mouse button counts, so one tap
		// triggers one action.
		if(Input.touches.Length>0 && Input.touches[0].phase == TouchPhase.Ended) { 
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}
		else if(Input.GetMouseButtonUp(0)) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}
		else {
			return;  
		}
		
		if(Physics.Raycast(ray, out hitInfo)) { 
			objectHit = hitInfo.transform.gameObject; 
			
			print(objectHit.name);
			// powerUp_NN items put bonus NN into a slot. bonus_1 to bonus_3 are the slot icons
			// themselves and clear slots 0 to 2.
			switch(objectHit.name) {
			case "powerUp_01":
				selectItem(hitInfo.transform.gameObject, 1); 
				break; 
			case "powerUp_02":
				selectItem(hitInfo.transform.gameObject, 2); 
				break; 
			case "powerUp_03":
				selectItem(hitInfo.transform.gameObject, 3); 
				break; 
			case "powerUp_04":
				selectItem(hitInfo.transform.gameObject, 4); 
				break; 
			case "powerUp_05":
				selectItem(hitInfo.transform.gameObject, 5); 
				break; 
			case "powerUp_06":
				selectItem(hitInfo.transform.gameObject, 6);
				break; 
			case "powerUp_07":
				selectItem(hitInfo.transform.gameObject, 7);
				break; 
			case "powerUp_08":
				selectItem(hitInfo.transform.gameObject, 8);
				break; 
			case "powerUp_09":
				selectItem(hitInfo.transform.gameObject, 9);
				break;
			case "powerUp_10":
				selectItem(hitInfo.transform.gameObject, 10);
				break; 
			case "powerUp_11":
				selectItem(hitInfo.transform.gameObject, 11);
				break; 
			case "powerUp_12":
				selectItem(hitInfo.transform.gameObject, 12);
				break; 
			case "powerUp_13":
				selectItem(hitInfo.transform.gameObject, 13);
				break; 
			case "powerUp_14":
				selectItem(hitInfo.transform.gameObject, 14);
				break; 
			case "powerUp_15":
				selectItem(hitInfo.transform.gameObject, 15);
				break;
			case "powerUp_16":
				selectItem(hitInfo.transform.gameObject, 16);
				break; 
			case "powerUp_17":
				selectItem(hitInfo.transform.gameObject, 17);
				break; 
			case "powerUp_18":
				selectItem(hitInfo.transform.gameObject, 18);
				break; 
			case "bonus_1":
				deselectItem(hitInfo.transform.gameObject, 1);
				break;
			case "bonus_2":
				deselectItem(hitInfo.transform.gameObject, 2);
				break; 
			case "bonus_3":
				deselectItem(hitInfo.transform.gameObject, 3);
				break; 
			case "_btnOK":


				// Example: 1000 saved and a 510 cart leave 490, which becomes the saved money.
				balance = userMoney-userCart;

				// check if there is enough money before transaction
				if(balance >= 0) { 
					// check if there are any powerup on selector
					if(availableSlots[0] == false || availableSlots[1] == false || availableSlots[2] == false) {
						// In the loader scene the choice is saved and the scene reloads so the
						// loader shows the new bonuses. In any other scene it is saved and the
						// panel just slides away.
						if(SceneManager.GetActiveScene().name == "tmpLevelLoader-c#") {
							StartCoroutine(saveAndReloadLevel()); 
						} else {
							injectRealtimeBonuses();
						}
					} else {
						// All three slots are empty, so the same sound and flashing as for too
						// little money are used.
						playSfx(insufficientCreditSfx);
						StartCoroutine(highlightText(selectedItemsPriceText)); 
					}
				} else {
					playSfx(insufficientCreditSfx); 
					StartCoroutine(highlightText(selectedItemsPriceText));
				}
				break; 
			case "_btnCancel":
				playSfx(cancelSfx); 
				// Cancel saves nothing; slidePlaneOut reloads the saved money and empties the
				// slots.
				StartCoroutine(slidePlaneOut());
				break; 
			}

		}

	}

	IEnumerator slidePlaneOut () {
		
		// The slide advances with scaled Time.deltaTime, which stays 0 at a time scale of 0, so
		// the scale is set back to 1 first.
		Time.timeScale = 1.0f; 
		
		userMoney = PlayerPrefs.GetInt("userMoney");
		// Clears the slots before the slide starts, so the panel is empty when it next comes in.
		resetSlots();
		
		
		float t = 0.0f;
		while(t <= 1.0f) {
			// At 2.5 per second t passes 1 after about 0.4 s, easing x from 0 to 30.
			t += Time.deltaTime * 2.5f;
			transform.localPosition = new Vector3(Mathf.SmoothStep(0, 30f, t),
			                                      transform.localPosition.y,
			                                      transform.localPosition.z);
			yield return 0;
		}

		yield break;
	}

	void deselectItem (GameObject _bonus, int _ID) {
		// Does nothing while every slot is free.
		if(availableSlots[0] == true && availableSlots[1] == true && availableSlots[2] == true) {
			print("Nothing selected yet!!"); 
		} else {
			// Slot icon IDs 1 to 3 map to slot indexes 0 to 2.
			if(_ID == 3) {
				dropSelectedPowerup(2);
			} else if(_ID == 2) {
				dropSelectedPowerup(1);
			} else if(_ID == 1) {
				dropSelectedPowerup(0);
			} 
		}
	}
	
	void dropSelectedPowerup (int _slotID) {
		// Returns early for a slot that is already free, so no sound plays and no item is touched.
		if(availableSlots[_slotID] || mainBonusIconsValue[_slotID] <= 0)
			return;
		playSfx(deselectSfx); 
		// Restores the item for this bonus to full colour and makes it tappable again.
		selectableItems[mainBonusIconsValue[_slotID]-1].GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f); 
		selectableItems[mainBonusIconsValue[_slotID]-1].GetComponent<BoxCollider>().enabled = true;
		mainBonusIconsValue[_slotID] = 0;
		mainBonusIcons[_slotID].GetComponent<Renderer>().material = isFreeMaterial;
		availableSlots[_slotID] = true;
	}
	
	void selectItem(GameObject _bonus, int _ID) {

		// Moves the frame onto the tapped item, then lifts it to y = 4.
		ingameSelectionFrame.transform.position = _bonus.transform.position;
		ingameSelectionFrame.transform.position = new Vector3(ingameSelectionFrame.transform.position.x,
		                                                      4.0f,
		                                                      ingameSelectionFrame.transform.position.z);
		playSfx(selectSfx);  
		if(availableSlots[0] == false && availableSlots[1] == false && availableSlots[2] == false) {
			print("No More Free Slot!!"); 
		} else {
			// Takes the lowest free slot, so slots fill as 0, 1, 2, and a slot emptied earlier is
			// refilled first.
			if(availableSlots[0] == true) { 
				fillSlot(0, _ID, _bonus);
			} else if(availableSlots[1] == true) { 
				fillSlot(1, _ID, _bonus);
			} else if(availableSlots[2] == true) { 
				fillSlot(2, _ID, _bonus); 
			}
		}
		
	}
	
	void fillSlot(int _slotID, int _materialID, GameObject _bonus) {
		mainBonusIconsValue[_slotID] = _materialID; 
		// Materials are indexed like the items, by bonus ID minus one.
		mainBonusIcons[_slotID].GetComponent<Renderer>().material = selectableItemMaterials[_materialID-1];
		availableSlots[_slotID] = false;
		// Tints the item red and turns off its collider, so the same bonus cannot go into a second
		// slot until it is dropped.
		_bonus.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f);
		_bonus.GetComponent<BoxCollider>().enabled = false;
	}

	void debug () {
	}

	void playSfx(AudioClip _sfx) {
		// The clip is always set, but Play is only called when the source is idle.
		GetComponent<AudioSource>().clip = _sfx; 
		if(!GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().Play();
	}

	IEnumerator saveAndReloadLevel () {
		// Same saves as injectRealtimeBonuses. The one-second wait comes before the scene reloads.
		PlayerPrefs.SetInt("userMoney", balance);
		playSfx(okSfx); 
		PlayerPrefs.SetInt("levelToLoadBonus_0", mainBonusIconsValue[0]);
		PlayerPrefs.SetInt("levelToLoadBonus_1", mainBonusIconsValue[1]);
		PlayerPrefs.SetInt("levelToLoadBonus_2", mainBonusIconsValue[2]);
		yield return new WaitForSeconds(1.0f);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	IEnumerator highlightText (GameObject _text) {

		// Alternates red and white seven times 0.125 s apart, about 0.9 s in all, and ends white.
		_text.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f);
		yield return new WaitForSeconds(0.125f); 
		_text.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f);
		yield return new WaitForSeconds(0.125f);
		_text.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f); 
		yield return new WaitForSeconds(0.125f);
		_text.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f);  
		yield return new WaitForSeconds(0.125f);
		_text.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f);
		yield return new WaitForSeconds(0.125f);
		_text.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f); 
		yield return new WaitForSeconds(0.125f);
		_text.GetComponent<Renderer>().material.color = new Color(1.0f, 0.0f, 0.0f);
		yield return new WaitForSeconds(0.125f);
		_text.GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f);  
		
		yield break; 
	}

	/// <summary>
	/// Saves the money and the bonus choice, then closes the panel. The closing coroutine reads
	/// userMoney back from the value saved here.
	/// </summary>
	void injectRealtimeBonuses () {
		PlayerPrefs.SetInt("userMoney", balance);
		playSfx(okSfx);
		
		
		PlayerPrefs.SetInt("levelToLoadBonus_0", mainBonusIconsValue[0]);
		PlayerPrefs.SetInt("levelToLoadBonus_1", mainBonusIconsValue[1]);
		PlayerPrefs.SetInt("levelToLoadBonus_2", mainBonusIconsValue[2]);
		
		StartCoroutine(slidePlaneOut());
	}

	/// <summary>
	/// Frees all three slots, applies the purchase flags to every item again, and zeroes the cart.
	/// balance is zeroed too, so it must be computed again on the next OK.
	/// </summary>
	void resetSlots () {
		
		availableSlots[0] = true;
		availableSlots[1] = true;
		availableSlots[2] = true;
		
		mainBonusIcons[0].GetComponent<Renderer>().material = isFreeMaterial;
		mainBonusIcons[1].GetComponent<Renderer>().material = isFreeMaterial;
		mainBonusIcons[2].GetComponent<Renderer>().material = isFreeMaterial;
		
		for(int i=0; i<selectableItems.Length; i++) {
			if(PlayerPrefs.GetInt("bonus_"+i+"_is_purchased") != 1) {
				selectableItems[i].GetComponent<BoxCollider>().enabled = false; 
				selectableItems[i].GetComponent<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, 0.25f);
			} else {
				selectableItems[i].GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
				selectableItems[i].GetComponent<BoxCollider>().enabled = true;
			}
		}
		
		mainBonusIconsValue[0] = 0;
		mainBonusIconsValue[1] = 0;
		mainBonusIconsValue[2] = 0;
		
		userCart= 0; 
		balance = 0; 
		
	}
}

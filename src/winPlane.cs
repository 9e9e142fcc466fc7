using UnityEngine;
using System.Collections;
using System;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

/// <summary>
/// Results panel shown after a battle; the static isActiveToSlideIn flag, set by other scripts,
/// starts the slide-in, and the panel then fills in the stats and saves progress once.
/// </summary>
public class winPlane : MonoBehaviour {
	
	public static bool isActiveToSlideIn;
	
	bool slideFlag;
	
	bool saveFlag;
	
	public AudioClip tapOpen;
	
	public bool loadTapFlag;
	
	public GameObject scanLine;
	
	public GameObject holder;
	public GameObject xpBar;
	
	public GameObject winLoseText;
	
	public GameObject unitDestroyedText;
	
	public GameObject unitLostText;
	
	public GameObject baseConqueredText;
	
	public GameObject baseLostText;
	
	public GameObject successfullRetreatText;
	
	public GameObject moneyCollectedText;
	
	public GameObject experienceGainedText;
	
	public GameObject goldBadge;
	
	public GameObject battleDuration;
	
	public GameObject currentRankText;
	
	public GameObject experienceIntText;
	
	public GameObject rankIcon;
	
	public GameObject nextButton;
	
	public GameObject reloadButton;
	
	int experienceGained;
	
	float moneyCollected;
	
	public Texture2D[] rankTextures;
	
	RaycastHit hitInfo;
	
	Ray ray;
	
	GameObject objectHit;
	
	bool animateOnce;
	
	string campaignMenuToLoad = "levelSelection-c#";
	
	public GameObject particleFx;
	
	public AudioClip boomFx;
	
	// Use this for initialization
	void Start () {
		isActiveToSlideIn = false;
		slideFlag = true;
		loadTapFlag = false;
		// Parks the panel off screen at x = -25 until animateWinPlane moves it to the origin.
		transform.position = new Vector3(-25, 5, 0);
		holder.transform.localPosition = new Vector3(holder.transform.localPosition.x, -1000, holder.transform.localPosition.z);
		holder.SetActive(false);
		xpBar.SetActive (false);
		//other elements are deactivated-----------------------------------
		activateAllChildrens(holder, false);
		activateAllChildrens (xpBar, false);
		//-----------------------------------------------------------------
		
		//disable collider
		GetComponent<BoxCollider>().enabled = false;
		
		experienceGained = 0;
		
		
		moneyCollected = 0;
		
		saveFlag = true;
		
		
		goldBadge.SetActive(false);
		// Badge starts above view, turned and flattened; animateGoldBadge scales and spins it into
		// place.
		goldBadge.transform.localPosition = new Vector3(goldBadge.transform.localPosition.x, 1000, goldBadge.transform.localPosition.z);
		goldBadge.transform.eulerAngles = new Vector3(goldBadge.transform.eulerAngles.x, -45, goldBadge.transform.eulerAngles.z);
		goldBadge.transform.localScale = new Vector3(0.7f, 0.001f, 0.7f);
	}
	
	// Update is called once per frame
	void Update () {
		// slideFlag is cleared on the first run of animateWinPlane, so the slide-in and the save
		// happen only once per scene even though the static flag stays true.
		if(isActiveToSlideIn == true && slideFlag == true){
			if(saveFlag == true){
				// saveFlag is only ever set to true in Start, so this branch is the one taken and
				// the save argument is 1.
				StartCoroutine(animateWinPlane(1));
			}else{
				//load campaign
				StartCoroutine(animateWinPlane(0));
			}
			
		}
		
		//player tap to play-----------------------
		if(!loadTapFlag){
			// Started every frame until a button is tapped; loadTapFlag then stops new taps so a
			// scene load cannot be triggered twice during the 1.5 s wait.
			StartCoroutine(tapManager());
		}
		//-----------------------------------------
		
		//keep scanline animation few only when there is something to see
		if(isActiveToSlideIn){
			moveScanLine();
		}
		//---------------------------------------------------------------
		
		
		
		
		
		/////for testing /////
		if (Application.isEditor && Input.GetKeyDown(KeyCode.W)){
			// Only in the editor: a W key press runs the results again with saving on, so each
			// press adds money, experience and totals a second time.
			StartCoroutine(animateWinPlane(1));
		}
	}
	/*
	 * ===== Function to check tap happening on button ========
	 */
	IEnumerator tapManager(){
		/*
		 * Detecting tap or click 
		 * by which input system we're working on) to loctare tapped by user
		 * if this platform is mobile then gamrer will always detect col;
		 * */
		if(Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended){
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);	
		}else if(Input.GetMouseButtonUp(0)){
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		}else{
			yield break;
		}
		
		//check if ray hit gameObject with given name
		if (Physics.Raycast(ray, out hitInfo)){
			GameObject objectHit = hitInfo.transform.gameObject;
			switch (objectHit.name){
			
			case "__nextLevel":
				//animate next button 
				loadTapFlag = true;
				// Shrinks the tapped button along z to show the press before the scene changes.
				objectHit.transform.localScale = new Vector3(3.75f, 0.001f, 1.55f);
				nowLoading.canFade = true; 
				playSfx(tapOpen);
				yield return new WaitForSeconds(1.5f);
				SceneManager.LoadScene(campaignMenuToLoad);
				break;
			case "__reloadLevel":
				//animate next button 
				loadTapFlag = true;
				objectHit.transform.localScale = new Vector3(3.75f, 0.001f, 1.55f);
				nowLoading.canFade = true;
				playSfx(tapOpen);
				yield return new WaitForSeconds(1.5f);
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);
				break;
			case "__backToMenu":
				//animate next button 
				loadTapFlag = true;
				objectHit.transform.localScale = new Vector3(3.75f, 0.001f, 1.55f);
				nowLoading.canFade = true;
				playSfx(tapOpen);
				yield return new WaitForSeconds(1.5f);
				SceneManager.LoadScene(campaignMenuToLoad);
				break;
			default:
				break;
			}
		}
	}
	void playSfx(AudioClip _sfx){
		// Swaps the clip only; a sound already playing is not interrupted, so the new clip may not
		// be heard.
		GetComponent<AudioSource>().clip = _sfx;
		if(GetComponent<AudioSource>().isPlaying == false){
			GetComponent<AudioSource>().Play();
		}
	}
	void moveScanLine (){
		scanLine.transform.localPosition += new Vector3(0, 0, 0.15f * Time.deltaTime);
		// Loops the scan line between z = -0.7 and 0.7; at 0.15 units per second one sweep takes
		// about 9.3 s.
		if(scanLine.transform.localPosition.z > 0.7f){
			//backToZero
			scanLine.transform.localPosition = new Vector3(scanLine.transform.localPosition.x, scanLine.transform.localPosition.y, -0.7f);
		}
	}
	
	/// <summary>
	/// 1 means award and save money, experience, records and totals; 0 only shows the stats.
	/// </summary>
	IEnumerator animateWinPlane(int _saveProgress){
		slideFlag = false;
		//GAME IS FINISH TIME TO COUNT THE
		gameManager.GameIsFinished = true;
		transform.position = new Vector3(0, 5, 0);
		// Alpha starts at 0 so the panel can fade in.
		GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, 0);
		//enable collider
		GetComponent<BoxCollider>().enabled = true;
		// fade animate here 
		//from 0 to 1
		float t = 0;
		while(t < 1.0f){
			// Fade rate 0.9 per second, so full opacity after about 1.1 s.
			t += Time.deltaTime * 0.9f;
			GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, t);
			yield return 0;
		}
		if(t >= 1.0f){
			GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, 1);
			//make sure the menu plane are visible when the winplane is visible-----
			holder.transform.localPosition = new Vector3(holder.transform.localPosition.x, 1000, holder.transform.localPosition.z);
			holder.SetActive(true);
			xpBar.SetActive(true);
			//other elements are activated-------------------------------------
			activateAllChildrens(holder, true);
			activateAllChildrens (xpBar, true);
			//-----------------------------------------------------------------
			//convert game over time to minute and second
			float gameFinishTimeWhole = Mathf.CeilToInt(gameManager.gameFinishTime);
			// Example: 135 s shows "02 : 15".
			battleDuration.GetComponent<TextMesh>().text = string.Format("{0:00} : {1:00}", Mathf.FloorToInt(gameFinishTimeWhole / 60), gameFinishTimeWhole % 60);
			//------
			unitDestroyedText.GetComponent<TextMesh>().text = gameManager.unitDestroyed.ToString();
			unitLostText.GetComponent<TextMesh>().text = gameManager.unitLost.ToString();
			baseConqueredText.GetComponent<TextMesh>().text = gameManager.baseCaptured.ToString();
			baseLostText.GetComponent<TextMesh>().text = gameManager.baseLost.ToString();
			successfullRetreatText.GetComponent<TextMesh>().text = gameManager.successfullRetreat.ToString();
			//calculate money collected
			moneyCollected = ((gameManager.unitDestroyed * 1.1f) + (gameManager.unitLost * -1) + (gameManager.baseCaptured * 30) + ( gameManager.baseLost * -15) + (gameManager.successfullRetreat * 18)); 
			if(gameManager.winOrLose == "WIN"){
				winLoseText.GetComponent<TextMesh>().text = "You Win";
				//give bonus for win by using time alive
				if(gameFinishTimeWhole <= 60){
					//player finish the game within 1 min
					
					experienceGained = UnityEngine.Random.Range(600, 800);
					// Under a minute: 57 becomes 57 * 2 + 220 = 334.
					moneyCollected *= 2;
					moneyCollected += 220;
					
					
				}else if(gameFinishTimeWhole > 60 && gameFinishTimeWhole <= 150){
					//player finish game between 1 min to 2.5min
					experienceGained = UnityEngine.Random.Range(300, 600);
					moneyCollected *= 1.3f;
					moneyCollected += 100;
				}else if(gameFinishTimeWhole > 150){
					//player finish game for longer than 2.5 min
					experienceGained = UnityEngine.Random.Range(100, 250);
					moneyCollected *= 1.05f;
				}
				
				//normalized money earned by using a range-----
				if(moneyCollected < 0){
					// Range with int arguments excludes the maximum, so this gives 10 to 69.
					moneyCollected = UnityEngine.Random.Range(10, 70);
				}
				if(moneyCollected > 1200){
					moneyCollected = 1200 - UnityEngine.Random.Range(5, 75);
				}
				//---------------------------------------------
				//you can not earn money for going back to campaign more than once 
				if(_saveProgress == 1){
					//-----------------------------------
					//get campaign id
					int currentCampaign = 1;
					// currentCampaign is 1 whichever branch runs; the record and unlock keys
					// always use campaign 1.
					if(SceneManager.GetActiveScene().name.IndexOf("One") >= 0){
						//player are in campaign one
						currentCampaign = 1;
						print("currentCampaignID is: " + currentCampaign);
							
					}
						
						
						
				
					//------------------------------------
					//get last player record for this level
					float lastUserRecord = PlayerPrefs.GetFloat("userRecord_Level_" + convertToInt(SceneManager.GetActiveScene().name) +"_Campaign_"+ currentCampaign);
						
					float userRecord = gameFinishTimeWhole;
					// A stored 0 means no record yet, so the first win always sets one and earns
					// the bonus.
					if(lastUserRecord == 0f || userRecord < lastUserRecord){
						//save user record for this level.
						PlayerPrefs.SetFloat("userRecord_Level_" + convertToInt(SceneManager.GetActiveScene().name) + "_Campaign_" + currentCampaign, userRecord);
						//reward effort of player if he break his record of have new record 
						moneyCollected += UnityEngine.Random.Range(100, 200);
						experienceGained += UnityEngine.Random.Range(50, 200);
					}
					//award gold badge if user finish level under a certain time.
					if(userRecord <= PlayerPrefs.GetInt("tmpLevelGoldTime")){
						//player earn gold badge
						moneyCollected += UnityEngine.Random.Range(200, 400);
						experienceGained += UnityEngine.Random.Range(150, 300);
						StartCoroutine(animateGoldBadge(this.transform.localPosition, this.transform.eulerAngles.y,  this.transform.localScale));
					}
					//show player what he've gain.
					experienceGainedText.GetComponent<TextMesh>().text = experienceGained.ToString();
					moneyCollectedText.GetComponent<TextMesh>().text = moneyCollected.ToString();
					
					
					//save that only if player finished her highest completed level
					if(PlayerPrefs.GetInt("playerLevelForCampaign_" + currentCampaign) <= convertToInt(SceneManager.GetActiveScene().name)){
						int nextLevel = convertToInt(SceneManager.GetActiveScene().name) +1;
						// Unlocked level is capped at 10.
						if(nextLevel > 10){
							nextLevel = 10;
						}
						PlayerPrefs.SetInt("playerLevelForCampaign_" + currentCampaign, nextLevel);
					}
				}
			}else{
				winLoseText.GetComponent<TextMesh>().text = "You Have Been Defeated !!";
				nextButton.SetActive(false);
				// Moves the reload button into the space left by the hidden next button.
				reloadButton.transform.localPosition = new Vector3(6.145f, 0, -4.35f);
				moneyCollected = 0;
				experienceGained = UnityEngine.Random.Range(10, 100);
				experienceGainedText.GetComponent<TextMesh>().text = experienceGained.ToString();
				moneyCollectedText.GetComponent<TextMesh>().text = moneyCollected.ToString();
			}
			if(_saveProgress == 1){
				// Displayed total is computed before saving so it matches the value stored just
				// below.
				experienceIntText.GetComponent<TextMesh>().text = (PlayerPrefs.GetInt("userExperience") + experienceGained).ToString();
				//get rank state-----------------------
				rankManager.updateRankState (experienceGained + PlayerPrefs.GetInt("userExperience"));
				currentRankText.GetComponent<TextMesh>().text = PlayerPrefs.GetString("currentRank");
				// rankIndex must stay within the rankTextures array.
				rankIcon.GetComponent<Renderer>().material.mainTexture = rankTextures[PlayerPrefs.GetInt("rankIndex")];
				//-------------------------------------
				//save user rank and money into PlayerPref
				PlayerPrefs.SetInt("userMoney", PlayerPrefs.GetInt("userMoney") + (int)moneyCollected);
				PlayerPrefs.SetInt("userExperience", experienceGained + PlayerPrefs.GetInt("userExperience"));
				//TOTAL STATS:
				//total game played(time)
				PlayerPrefs.SetFloat ("totalGameplayTime", PlayerPrefs.GetFloat("totalGameplayTime") +  gameFinishTimeWhole);
				//total unit destroyed
				PlayerPrefs.SetInt("totalUnitDestroyed", PlayerPrefs.GetInt("totalUnitDestroyed") + gameManager.unitDestroyed);
				//totalUnitLost
				PlayerPrefs.SetInt("totalUnitLost", PlayerPrefs.GetInt("totalUnitLost") + gameManager.unitLost);
				//totalBaseCaptured
				PlayerPrefs.SetInt("totalCapturedBase", PlayerPrefs.GetInt("totalCapturedBase") + gameManager.baseCaptured);
				//totalBaseLost
				PlayerPrefs.SetInt("totalLostBase", PlayerPrefs.GetInt("totalLostBase") + gameManager.baseLost);
				//totalRetreat
				PlayerPrefs.SetInt("totalRetreat", PlayerPrefs.GetInt("totalRetreat") + gameManager.successfullRetreat);
				
			}
		}
	}
	/*
	 * Function to activate or deactivate a parent and all its children
	 * */
	void activateAllChildrens (GameObject _Parent, bool _Status)
	{
		// Passing true includes inactive children; the parent's own Transform is also in the list,
		// so it is switched too.
		Transform[] allChildren = _Parent.GetComponentsInChildren<Transform>(true);
		foreach (Transform child in allChildren) {
			child.gameObject.SetActive(_Status);
		}
	}
	
	/*
	 * Function to convert character containing number to showable value without the character
	 * by slect only the number in the string
	 * */
	int convertToInt(string stringContainingNumber){
		string tmpString = Regex.Replace(stringContainingNumber, "[^0-9]", string.Empty);
		if(string.IsNullOrEmpty(tmpString)){
			tmpString = "1";//1 as default value
		}
		return Convert.ToInt32(tmpString);
	}
	/*
	 * 
	 * function to animate gold badge
	 * */
	IEnumerator animateGoldBadge(Vector3 _pos, float _rot, Vector3 _scale){
		goldBadge.SetActive(true);
		float t = 0;
		while(t < 1.0f){
			t += Time.deltaTime * 1.25f;
			goldBadge.transform.localScale = new Vector3(Mathf.SmoothStep(_scale.x, 0.2f, t), goldBadge.transform.localScale.y, Mathf.SmoothStep(_scale.z, 0.4f, t));
			goldBadge.transform.eulerAngles = new Vector3(goldBadge.transform.eulerAngles.x, Mathf.SmoothStep(330, 180, t), goldBadge.transform.eulerAngles.z);
			
			//instantiate this only once
			if(goldBadge.transform.eulerAngles.y <= 200 && animateOnce == false){
				playSfx(boomFx);
				Instantiate(particleFx, goldBadge.transform.position, transform.rotation);
				animateOnce = true;
			}
			yield return 0;
		}
	}
}

using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class hudManagaer : MonoBehaviour {
	
	/*
		* this script controll displaying state of buttons,
		* you can display so many buttons for differnet situation
		*
		*/
	bool shouldDisplay;
	/// <summary>
	/// Static so the sound setting persists across scenes; Awake then overwrites it from the saved
	/// preference.
	/// </summary>
	public static bool soundEnable=true;

	private bool shouldStop;

	public GameObject soundButton;
	public Texture2D[] soundBtnTextures;

	enum Page {PLAY, PAUSE};

	private Page currentPage;

	public GameObject pausePlane;

	public GameObject pauseHolder;

	RaycastHit hitInfo;

	Ray ray;

	GameObject objectHit;
	void Awake () {
		shouldDisplay = false;
		shouldStop = false;
		Time.timeScale = 1f;
		pausePlane.SetActive(false);
		AudioListener.volume = 1;
		//enable sound according to user settings; on until a setting is saved
		if(PlayerPrefs.GetInt("soundEnabled", 1) == 1){
			//enable sound is 1
			soundEnable = true;
			musicPlayer.globalSoundPlayFlag = true;
		}else{
			soundEnable = false;
			musicPlayer.globalSoundPlayFlag = false;
		}
	}

	void Start(){
		// Moves the HUD sideways to fit wide screens; example 16:9 (1.78) gives 8.88 + 0.11 * 3.4
		// = 9.25. Ratios below 1.5 or above 1.78 keep the scene position.
		float actualRatio = (float)Screen.width / Screen.height;
		if(actualRatio <= 1.67f && actualRatio >= 1.6f){
			transform.localPosition = new Vector3(8.88f, transform.localPosition.y, transform.localPosition.z);
			}else if(actualRatio > 1.67f && actualRatio <= 1.78f){
			transform.localPosition = new Vector3(8.88f + (actualRatio-1.67f) * 3.4f, transform.localPosition.y, transform.localPosition.z);
			}else if(actualRatio >= 1.5f && actualRatio <= 1.6f){
			transform.localPosition = new Vector3(8.88f - (1.67f - actualRatio) * 3f, transform.localPosition.y, transform.localPosition.z);
			}
	}
	// Update is called once per frame
	void Update () {
		mainMenu();
		// A new coroutine every frame; it ends at once unless a tap or click was released this
		// frame.
		StartCoroutine(touchManager());
		if(soundEnable){
			soundButton.GetComponent<Renderer>().material.mainTexture = soundBtnTextures[0];
		}else{
			soundButton.GetComponent<Renderer>().material.mainTexture = soundBtnTextures[1];
		}
		//PAUSE BUTTON
		if (Input.GetKeyDown(KeyCode.Escape)){
			switch(currentPage){
			case Page.PLAY: this.PauseGame(); break;
			case Page.PAUSE: this.UnPauseGame();break;
			default: this.currentPage = Page.PLAY; break;
				}
			// shouldStop is true while the menu is shown, so a second press hides it again; it
			// acts as a toggle.
			shouldDisplay = true;
			if(shouldDisplay && shouldStop){
				shouldDisplay = false;
			}
		}
		//mute sound if soundEnable is false
		if(soundEnable){
			AudioListener.pause = false;
		}else{
			// Pausing the listener mutes all sound each frame while sound is off, including after
			// UnPauseGame clears the pause.
			AudioListener.pause = true;
		}
	}
	/*
	 * Function to animate menu from not visible to visible----------------
	 * */
	//for animating menu file
	void mainMenu(){
		if(shouldDisplay){
			pauseHolder.transform.localPosition = new Vector3(pauseHolder.transform.localPosition.x, 4f, pauseHolder.transform.localPosition.z);
			shouldStop = true;
		}else{
			pauseHolder.transform.localPosition = new Vector3(pauseHolder.transform.localPosition.x, -5f, pauseHolder.transform.localPosition.z);
			shouldStop = false;
		}
	}
	/*
	 * ===== Function to check tap happening on button ========
	 */
	IEnumerator touchManager(){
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
			objectHit = hitInfo.transform.gameObject;
			switch (objectHit.name){
			case "_replay":
				touchRecolor(hitInfo.transform.gameObject);
				// Short delay lets the red highlight render for a frame before loading.
				yield return new WaitForSeconds(0.0002f);
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);//load current menu again
				break;
			case "winReply":
				touchRecolor(hitInfo.transform.gameObject);
				yield return new WaitForSeconds(0.0002f);
				SceneManager.LoadScene(SceneManager.GetActiveScene().name);//load current menu again
				break;
			case "_sound":
				//mute or unmute sound
				if(soundEnable){
					soundEnable = false;
					musicPlayer.globalSoundPlayFlag = false;
					
					//save as user settings
					PlayerPrefs.SetInt("soundEnabled", 0);
				}else{
					soundEnable = true;
					musicPlayer.globalSoundPlayFlag = true;
					
					//save as user settings
					PlayerPrefs.SetInt("soundEnabled", 1);
				}
				
				break;
			case "_menu":
				touchRecolor(hitInfo.transform.gameObject);
				yield return new WaitForSeconds(0.0002f);
				SceneManager.LoadScene("menu-c#");
				break;
			case "_back":
				touchRecolor(hitInfo.transform.gameObject);
				yield return new WaitForSeconds(0.0002f);
				// Goes back to the scene name that other scripts stored under previousLevel.
				SceneManager.LoadScene(PlayerPrefs.GetString("previousLevel"));
				break;
			case "_resume": case "pauseBtn":
				switch(currentPage){
				case Page.PLAY: this.PauseGame(); break;
				case Page.PAUSE: this.UnPauseGame();break;
				default: this.currentPage = Page.PLAY; break;
					}
				shouldDisplay = true;
				if(shouldDisplay && shouldStop){
					shouldDisplay = false;
				}
				break;
			case "winMenu":
				touchRecolor(hitInfo.transform.gameObject);
				yield return new WaitForSeconds(0.0002f);
				SceneManager.LoadScene("menu-c#");
				break;
			default:
				break;
			}
		}
	}
	void PauseGame(){
		// Time nearly stopped instead of zero, so work scaled by time still advances very slowly.
		Time.timeScale = 0.001f;
		AudioListener.pause = true;
		AudioListener.volume = 0;
		pausePlane.SetActive(true);
		currentPage = Page.PAUSE;
	}
	
	void UnPauseGame(){
		Time.timeScale = 1f;
		AudioListener.pause = false;
		AudioListener.volume = 1;
		pausePlane.SetActive(false);
		currentPage = Page.PLAY;
	}

	void LateUpdate () {
		if(gameManager.GameIsFinished)
		{
			// Once the battle ends, the HUD is pinned at a fixed spot each frame, overriding the
			// screen-ratio offset from Start.
			this.transform.localPosition = new Vector3(8.88f, 0f, 5.14f);
		}
	}
	void playSfx(AudioClip _sfx){
		// Lets effects from this source play even when the listener volume is 0 while paused.
		GetComponent<AudioSource>().ignoreListenerVolume = true;
		GetComponent<AudioSource>().PlayOneShot(_sfx);
	}
	void touchRecolor(GameObject _obj){
		_obj.GetComponent<Renderer>().material.color = new Color(1f, 0f, 0f, 1f);
	}
}

/*
 * Runs a mission-select screen for one campaign. Taps or clicks on ten level buttons move a
 * pulsing frame onto the chosen button and show that level's name, gold time and saved best time.
 * A start button hands the choice to a loader scene through PlayerPrefs. Input is ignored for the
 * first 1.2 seconds after Start. Each frame, Update starts touchManager when input is allowed,
 * recolors the frame and starts keepTimeTrack, which adds elapsed play time to a stored total at
 * most once every five seconds. The current choice is held in selectedLevel, selectedLevelString,
 * missionNameText and tmpLevelGoldTime, and the start button reads all four.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Text.RegularExpressions;

public class EpisodeSelectionManager : MonoBehaviour {

	/// <summary>
	/// Part of the PlayerPrefs keys for campaign progress and best times; when it is 1 it also
	/// becomes the word One in the scene name built for the loader.
	/// </summary>
	public int campaignID;

	public GameObject selectionFrame;
	public GameObject missionName;

	private string missionNameText;
	public GameObject missionYourTimeText;
	public GameObject missionGoldTimeText;

	public AudioClip clickOpen;
	public AudioClip clickStart;
	public AudioClip clickLock;

	/// <summary>
	/// Static, so the value loaded by initCampaign is shared by every instance; it comes from the
	/// key playerLevelForCampaign_ followed by the campaign ID.
	/// </summary>
	public static int playerAdvancedLevel;
	private int selectedLevel;
	private string selectedLevelString;
	private int tmpLevelGoldTime;

	/// <summary>
	/// One entry per level, indexed by selectedLevel - 1, so level 10 needs at least ten entries.
	/// x, y and z are truncated to ints and stored as levelToLoadBonus_0 to levelToLoadBonus_2.
	/// </summary>
	public Vector3[] missionAvailableBonuses; 

	private GameObject objectHit;
	private RaycastHit hitInfo;
	private Ray ray;

	private float userRecord;
	private string fetchString;

	private float totalGameTimePassed;
	private float lastSaveTime;
	private float previousSavedTime;

	/// <summary>
	/// Blocks input until Start's 1.2 second wait ends.
	/// </summary>
	private bool tmpDisableTap = true;
	/// <summary>
	/// Gate for keepTimeTrack; it stays false while a save's five-second wait is running.
	/// </summary>
	private bool save = true;


	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Time.timeScale = 1;
		AudioListener.volume = 1;

		initCampaign(campaignID);
		selectedLevel = 1;
		selectedLevelString = "01";

		missionName.GetComponent<TextMesh>().text = "Select a Mission";
		missionGoldTimeText.GetComponent<TextMesh>().text = "Gold Time: ---";
		missionYourTimeText.GetComponent<TextMesh>().text = "Your Time: ---";

		tmpLevelGoldTime = 1200;

	}

	/// <summary>
	/// Splits whole seconds into minutes and two-digit seconds. The {0:00} specifiers do nothing to
	/// string arguments, so the padding comes from ToString("00") and the manual '0'. Example: 125
	/// with "Gold Time: " gives Gold Time: 02' : 05''. A value of 1 or less, such as a missing
	/// record read as 0, gives ---.
	/// </summary>
	string formatTime(int _time, string _initString)
	{
		string time;

		float _totalSeconds = Mathf.CeilToInt(_time);

		float seconds = Mathf.FloorToInt(_totalSeconds % 60);
		string secondsString;

		if (seconds < 10)
		{
			secondsString = '0' + seconds.ToString(); 
		}
		else
		{
			secondsString = seconds.ToString();
		}

		// Minutes are taken modulo 60, so 3725 seconds shows as 02 minutes and 05 seconds.
		int min = Mathf.FloorToInt((_totalSeconds / 60) % 60);


		if (_time > 1)
		{
			time = string.Format("{0:00} : {1:00}", min.ToString("00") + "'", secondsString + "''");

		}
		else
		{
			time = "---";
		}

		return _initString + time;

	}

	/// <summary>
	/// Pads single digits with a leading zero: 7 becomes 07, while 10 stays 10.
	/// </summary>
	string convertLevelIntNumberToFormattedString(int _levelIntNumber)
	{
		string _formattedString = string.Empty;

		if (_levelIntNumber < 10)
		{
			_formattedString = "0" + _levelIntNumber.ToString();
		}
		else
		{
			_formattedString = _levelIntNumber.ToString();
		}

		return _formattedString;

	}

	/// <summary>
	/// On the first run it writes level 1 for this campaign, so the GetInt below always finds a
	/// stored value.
	/// </summary>
	void initCampaign(int _campaignID)
	{
		if (!PlayerPrefs.HasKey("playerLevelForCampaign_"+_campaignID))
		{
			PlayerPrefs.SetInt("playerLevelForCampaign_"+_campaignID, 1);
			print ("First run initiated successfully");
		}
		else
		{
			print ("Continue old game...");
		}

		playerAdvancedLevel = PlayerPrefs.GetInt("playerLevelForCampaign_"+_campaignID);
		print ("Player Advanced Level is: " + playerAdvancedLevel);
	}

	IEnumerator Start () 
	{
		yield return new WaitForSeconds(1.2f);
		tmpDisableTap = false;

	}
	
	/// <summary>
	/// touchManager is started every frame but ends at once unless a touch ended or the left mouse
	/// button was released that frame; keepTimeTrack does nothing while save is false.
	/// </summary>
	void Update () 
	{
		if (!tmpDisableTap)
		{
		    StartCoroutine(touchManager());		
		}

		animateFrame();
		StartCoroutine(keepTimeTrack());
		
	}

	IEnumerator touchManager()
	{
		// A finished first touch takes priority over the mouse; with neither, the coroutine stops
		// before any raycast.
		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
		{
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		}
		else 
		{
			yield break;
		}
		
		if(Physics.Raycast(ray, out hitInfo))
		{
			objectHit = hitInfo.transform.gameObject;
			string output = string.Empty;

			// Checks the names __button_01 to __button_10. The padded string becomes
			// selectedLevelString, so __button_03 gives 03 and level 3.
			for (int i = 1; i < 11; i++)
			{
				if (i < 10)
				{
					output = "0" + i.ToString();
				}
				else
				{
					output = i.ToString();
				}

				if(objectHit.name == "__button_" + output)
				{
					selectedLevel = convertToInt(output);
					selectedLevelString = output;
					selectionFrame.transform.position = new Vector3(objectHit.transform.position.x,
					                                                 objectHit.transform.position.y, 
					                                                 objectHit.transform.position.z);

					// The name and gold time come from the ButtonStateManager on the button's
					// parent, so every button needs one there.
					missionNameText = objectHit.transform.parent.GetComponent<ButtonStateManager>().levelName;
					missionName.GetComponent<TextMesh>().text = missionNameText + " (" +  selectedLevel + ")";


					tmpLevelGoldTime = objectHit.transform.parent.GetComponent<ButtonStateManager>().levelGoldTime;
					missionGoldTimeText.GetComponent<TextMesh>().text = formatTime(tmpLevelGoldTime, "Gold Time: ");

					// The best-time key uses the unpadded level, e.g.
					// userRecord_Level_3_Campaign_1. A missing key reads as 0 and is shown as ---.
					fetchString = "userRecord_Level_"+selectedLevel.ToString()+"_Campaign_"+campaignID.ToString();
					userRecord = PlayerPrefs.GetFloat(fetchString);
					missionYourTimeText.GetComponent<TextMesh>().text = formatTime((int)userRecord, "Your Time: ");
					
					playSfx(clickOpen);

					// Stops at the first matching button, so the lock and start checks below are
					// skipped.
					yield break;
				}
			}

			if(objectHit.name == "_Lock")
			{
				playSfx(clickLock);
			}

			if (objectHit.name == "StartButton")
			{
				playSfx(clickStart);
				nowLoading.canFade = true;
				// Waits half a second after the start sound and nowLoading.canFade before the keys
				// are rewritten and the scene changes.
				yield return new WaitForSeconds(0.5f);

				// Clears the hand-off keys left by any earlier launch before writing the new set.
				PlayerPrefs.DeleteKey("tmpLevelGoldTime");
				PlayerPrefs.DeleteKey("levelToLoad");
				PlayerPrefs.DeleteKey("levelToLoadName");
				PlayerPrefs.DeleteKey("levelToLoadDescription");
				PlayerPrefs.DeleteKey("levelToLoadBonus_0");
				PlayerPrefs.DeleteKey("levelToLoadBonus_1");
				PlayerPrefs.DeleteKey("levelToLoadBonus_2");
				PlayerPrefs.DeleteKey("previousLevel");

				PlayerPrefs.SetString("previousLevel", SceneManager.GetActiveScene().name);

				PlayerPrefs.SetInt("tmpLevelGoldTime", tmpLevelGoldTime);
				PlayerPrefs.SetString("levelToLoadName", missionNameText);
				PlayerPrefs.SetString("levelToLoadDescription", "Level Description / Level Story / Level Information");

				string currentCampaignIdString = string.Empty;

				if (campaignID == 1)
				{
					currentCampaignIdString = "One";
				}



				// For campaign 1 and level 3 this gives campaign_One_level_03-c#; any other
				// campaign ID leaves the middle part empty.
				string levelToLoad = "campaign_"+currentCampaignIdString+"_level_"+selectedLevelString+"-c#";
				PlayerPrefs.SetString("levelToLoad", levelToLoad);
				
				Vector3 levelToLoadBonuses = missionAvailableBonuses[selectedLevel - 1];
				PlayerPrefs.SetInt("levelToLoadBonus_0", (int)levelToLoadBonuses.x);
				PlayerPrefs.SetInt("levelToLoadBonus_1", (int)levelToLoadBonuses.y);
				PlayerPrefs.SetInt("levelToLoadBonus_2", (int)levelToLoadBonuses.z);

				SceneManager.LoadScene("tmpLevelLoader-c#");

				yield break;
			}
		}
	}

	/// <summary>
	/// Swaps in the clip but calls Play only when the source is not already playing.
	/// </summary>
	void playSfx(AudioClip _sfx)
	{
		GetComponent<AudioSource>().clip = _sfx;

		if (!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
	}

	void animateFrame()
	{
		// PingPong(Time.time * 1.6, 0.6) runs from 0 to 0.6 and back every 0.75 s. Each channel
		// therefore swings between 0.4 and 1.0 in step, a gray-to-white pulse, while alpha is
		// kept.
		selectionFrame.GetComponent<Renderer>().material.color = new Color(0.4f + ((Mathf.PingPong(Time.time * 1.6f, 0.6f))),
		                                                                    0.4f + ((Mathf.PingPong(Time.time * 1.6f, 0.6f))),
		                                                                    0.4f + ((Mathf.PingPong(Time.time * 1.6f, 0.6f))),
		                                                                    selectionFrame.GetComponent<Renderer>().material.color.a);
	}

	int convertToInt(string stringContainingNumber)
	{
		// Strips every non-digit character, so 03 becomes 3.
		string output = Regex.Replace(stringContainingNumber, "[^0-9]", "");
		if (output == null)
		{
			output = "1";
		}
		return System.Convert.ToInt32(output);
	}

	/// <summary>
	/// Adds the time since the last save to totalGameplayTime, then waits five seconds before
	/// another save is allowed. Example: last saved at 7.2 s after load and now at 12.3 s, so 5.1 s
	/// is added. lastSaveTime starts at 0, so the first call adds all the time since scene load.
	/// </summary>
	IEnumerator keepTimeTrack()
	{
		if (save)
		{
			totalGameTimePassed = Time.timeSinceLevelLoad;
			save = false;
			
			previousSavedTime = PlayerPrefs.GetFloat("totalGameplayTime");
			
			previousSavedTime+=(totalGameTimePassed - lastSaveTime);
			
			PlayerPrefs.SetFloat("totalGameplayTime", previousSavedTime);
			
			lastSaveTime = Time.timeSinceLevelLoad;
			
			yield return new WaitForSeconds(5f);
			save = true;
		}

	}	
}

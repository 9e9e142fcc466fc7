using UnityEngine;

/// <summary>
/// Level-select button: unlocked when the player's reached level is at least this button's index,
/// and shows a medal if the saved best time beats the gold time.
/// </summary>
public class ButtonStateManager : MonoBehaviour {
	//game world level knowledge
	public int levelGoldTime;
	
	public string levelName;
	
	//button x index to know if we should unlock
	public int buttonIndex;
	
	//link to other component in button
	public GameObject buttonTextObject;
	
	public GameObject buttonTapObject;
	
	public GameObject lockOverlay;
	
	public GameObject medalTrophy;
	
	public Material medalOnMat;
	
	public Material medalOffMat;
	
	//user recorded time for this level
	float userTimeRecord;
	
	private bool useLockSystem = true;
	void Awake () {
		// Medal always starts with the off material; only an unlocked button with a qualifying
		// record switches it on.
		medalTrophy.GetComponent<Renderer>().enabled = true;
		medalTrophy.GetComponent<Renderer>().material = medalOffMat;
	}
	// Use this for initialization
	void Start () {
		checkLevelState(buttonIndex);
	}
	void checkLevelState(int _btnIndex){
		if(EpisodeSelectionManager.playerAdvancedLevel >= _btnIndex || useLockSystem == false){
			//unlock button
			buttonTextObject.GetComponent<Renderer>().enabled = true;
			buttonTapObject.GetComponent<Collider>().enabled = true;
			//lock button
			lockOverlay.GetComponent<Renderer>().enabled = false;
			lockOverlay.GetComponent<Collider>().enabled = false;
			
			//check and enable gold if available ***
			//get episode manager to know campaign_id
			GameObject episodeManager = GameObject.Find("EpisodeSelectionManager");
			
			//get record for this leve and campaign
			userTimeRecord = PlayerPrefs.GetFloat ("userRecord_Level_" + _btnIndex +"_Campaign_"+ episodeManager.GetComponent<EpisodeSelectionManager>().campaignID);
			//make sure that the value is not 0 by comparing it with 1
			if(userTimeRecord <= levelGoldTime && userTimeRecord > 1){
				medalTrophy.GetComponent<Renderer>().material = medalOnMat;
				// Saves the medal flag for each qualifying level every time the button starts.
				PlayerPrefs.SetInt ("haveGoldBadgeForCampaign_" + episodeManager.GetComponent<EpisodeSelectionManager>().campaignID + "_Level_" + _btnIndex, 1);
			}
			
		}else{
			//disable tapping detection and hide reference (text) and unlock button
			buttonTapObject.GetComponent<Collider>().enabled = false;
			
			lockOverlay.GetComponent<Renderer>().enabled = true;
			lockOverlay.GetComponent<Collider>().enabled = true;
			
			medalTrophy.GetComponent<Renderer>().material = medalOffMat;
		}
	}
}

/*
 * Runs a shop of 18 bonuses. Awake loads the saved money, level and per-bonus purchase flags from
 * PlayerPrefs, seeding the flags to 0 on the first run, and Start fills the price and level
 * tables. Each frame it shows money and level, handles a tap or click on the buy button, refreshes
 * the texts for the bonus selected in bonusIconLarger, and restyles the button. A purchase
 * subtracts the price and writes both the money and the purchase flag back to PlayerPrefs.
 */
using UnityEngine;

public class marketManager : MonoBehaviour {
	public GameObject moneyText;
	public GameObject nameText;
	public GameObject priceText;
	public GameObject levelReqText;
	public GameObject descText;
	public GameObject buyButton;
	public GameObject tickIcon;
	public Material[] buyButtonMaterials;
	/// <summary>
	/// These are static, so other scripts share the values; Awake loads them and buyBonus changes
	/// the money.
	/// </summary>
	public static int totalMoney;
	public static int playerLevel;
	public static int totalBonuses = 18; 
	/// <summary>
	/// Indexed by bonus id 0 to 17. Both tables are filled in Start, which runs after Awake and
	/// before the first Update reads them.
	/// </summary>
	private int[] bonusPrices;
	private int[] bonusLevelRequirements;
	private int selectedBonusID;
	/// <summary>
	/// Holds 1 for an owned bonus and 0 otherwise, mirrored from the bonus_i_is_purchased keys.
	/// </summary>
	public static int[] isBonusParchased;
	
	public AudioClip buySfx;
	void Awake(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// On the very first run the purchase flags are written first; every run then reads them
		// with the saved money and level.
		if(PlayerPrefs.HasKey("firstRun")){
			//this is second run
			print("continue game from past run...");
		}
		else{
			// The seeding below runs only while this key is absent from PlayerPrefs.
			PlayerPrefs.SetInt("firstRun", 1);
			//make all the items un-bought
			for( int i=0; i <totalBonuses; i++){
				PlayerPrefs.SetInt("bonus_"+i+"_is_purchased", 0);
			}
			print("Market's First Run. init succesfull ;)");
		}
		//check bonus purchases
		isBonusParchased = new int[totalBonuses];
		for( int i=0; i <totalBonuses; i++){
			isBonusParchased[i] = PlayerPrefs.GetInt("bonus_"+i+"_is_purchased");
		}
		
		// GetInt returns 0 for a missing key, so a new player starts with no money and level 0.
		totalMoney = PlayerPrefs.GetInt("userMoney");
		playerLevel = PlayerPrefs.GetInt("rankIndex");
		buyButton.GetComponent<Renderer>().material = buyButtonMaterials[0];
		// Alpha 0 hides the tick until shapeBuyButton shows it for an owned bonus.
		tickIcon.GetComponent<Renderer>().material.color = new Color (1,1,1,0);
	}
	
	void Start(){
		bonusPrices = new int[totalBonuses];
		bonusPrices[0] = 400;
		bonusPrices[1] = 2800;
		bonusPrices[2] = 600;
		bonusPrices[3] = 2200;
		bonusPrices[4] = 600;
		bonusPrices[5] = 2000;
		bonusPrices[6] = 500;
		bonusPrices[7] = 2400;
		bonusPrices[8] = 1400;
		bonusPrices[9] = 1800;
		bonusPrices[10] = 3000;
		bonusPrices[11] = 1400;
		bonusPrices[12] = 3800;
		bonusPrices[13] = 3200;
		bonusPrices[14] = 5000;
		bonusPrices[15] = 2200;
		bonusPrices[16] = 2000;
		bonusPrices[17] = 1800;
		
		bonusLevelRequirements = new int[totalBonuses];
		bonusLevelRequirements[0] = 1;
		bonusLevelRequirements[1] = 3;
		bonusLevelRequirements[2] = 1;
		bonusLevelRequirements[3] = 3;
		bonusLevelRequirements[4] = 1;
		bonusLevelRequirements[5] = 3;
		bonusLevelRequirements[6] = 2;
		bonusLevelRequirements[7] = 4;
		bonusLevelRequirements[8] = 2;
		bonusLevelRequirements[9] = 4;
		bonusLevelRequirements[10] = 4;
		bonusLevelRequirements[11] = 1;
		bonusLevelRequirements[12] = 3;
		bonusLevelRequirements[13] = 5;
		bonusLevelRequirements[14] = 5;
		bonusLevelRequirements[15] = 4;
		bonusLevelRequirements[16] = 2;
		bonusLevelRequirements[17] = 2;
	}
	
	void Update(){
		// tapManager runs before the selection refresh, so a buy acts on the bonus that was
		// selected as of the previous frame.
		showUserState();
		tapManager();
		showSelectedBonusDescription();
		setBuyButton();
	}
	
	void showUserState(){
		moneyText.GetComponent<TextMesh>().text = "Available Money: $"+totalMoney+"\nPlayer Level: "+playerLevel;
	}
	
	void setBuyButton(){
		shapeBuyButton(selectedBonusID); 
	}
	
	/// <summary>
	/// Material 0 marks a buyable bonus, 1 a bonus lacking money or level, and 2 an owned one; the
	/// owned check comes last and overrides the others. Disabling the BoxCollider keeps the raycast
	/// in tapManager from hitting the button.
	/// </summary>
	void shapeBuyButton(int _id){
		// For example, bonus 1 costs 2800 and needs level 3, so with 2000 money at level 3 only
		// the price text turns red.
		if(bonusPrices[_id] > totalMoney || bonusLevelRequirements[_id] > playerLevel){
			buyButton.GetComponent<Renderer>().material = buyButtonMaterials[1];
			buyButton.GetComponent<BoxCollider>().enabled = false;
			tickIcon.GetComponent<Renderer>().material.color = new Color (1,1,1,0);
			if(bonusLevelRequirements[_id] > playerLevel){
				levelReqText.GetComponent<Renderer>().material.color = new Color (1,0,0);
			}
			if(bonusPrices[_id] > totalMoney){
				priceText.GetComponent<Renderer>().material.color = new Color (1,0,0);
			}
		}
		else{
			buyButton.GetComponent<Renderer>().material = buyButtonMaterials[0];
			buyButton.GetComponent<BoxCollider>().enabled = true;
			tickIcon.GetComponent<Renderer>().material.color = new Color (1,1,1,0);
			levelReqText.GetComponent<Renderer>().material.color = new Color (1,1,1);
			priceText.GetComponent<Renderer>().material.color = new Color (1,1,1);
		}
		// Reads PlayerPrefs rather than isBonusParchased; buyBonus sets both together.
		if(PlayerPrefs.GetInt("bonus_"+_id+"_is_purchased") ==1){
			//bonus is purchased
			buyButton.GetComponent<Renderer>().material = buyButtonMaterials[2];
			buyButton.GetComponent<BoxCollider>().enabled = false;
			tickIcon.GetComponent<Renderer>().material.color = new Color (1,1,1,1);
			levelReqText.GetComponent<Renderer>().material.color = new Color (1,1,1);
			priceText.GetComponent<Renderer>().material.color = new Color (1,1,1);
		}
	}
	
	void showSelectedBonusDescription(){
		selectedBonusID = bonusIconLarger.selectedBonusForBuy;
		// The info lookups take the id plus one, so bonus 0 is requested as 1.
		nameText.GetComponent<TextMesh>().text = bonusInfoHolder.getBonusTitle(selectedBonusID+1);
		descText.GetComponent<TextMesh>().text = bonusInfoHolder.getBonusInfo(selectedBonusID+1);
		priceText.GetComponent<TextMesh>().text = "Price "+bonusPrices[selectedBonusID].ToString()+"$";
		levelReqText.GetComponent<TextMesh>().text = "Required level "+bonusLevelRequirements[selectedBonusID].ToString();
		
	}
	
	
	Ray ray;
	RaycastHit hitInfo;
	
	void tapManager(){
		// A ray is cast only for a touch that has just ended or a left mouse release; any other
		// frame returns here.
		if(Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended) {
	        ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
    	}   
    	else if(Input.GetMouseButtonUp(0)){//use this instead for desktop debug
        	ray = Camera.main.ScreenPointToRay (Input.mousePosition);
    	}   
    	else{
			return;   
		}
    	
    	if(Physics.Raycast(ray, out hitInfo)){
        	// Hits are matched by the object's name, so the button object must be named
        	// _buyButton.
        	switch(hitInfo.transform.gameObject.name){
				case "_buyButton":
					buyBonus(selectedBonusID);
					break;
			}
		}
	}
	
	/// <summary>
	/// There is no money or level check here; it relies on shapeBuyButton disabling the button's
	/// collider when the bonus is locked, unaffordable or already owned.
	/// </summary>
	void buyBonus(int _selectedBonusID){
		playSfx(buySfx);
		totalMoney -= bonusPrices[_selectedBonusID];//cut off the money from total
		PlayerPrefs.SetInt("userMoney", totalMoney);
		PlayerPrefs.SetInt("bonus_"+_selectedBonusID+"_is_purchased",1);
		isBonusParchased[_selectedBonusID] = 1;
		print("bonus #"+_selectedBonusID+" purchased");
	}
	
	void debug(){
		for(int i=0;i<totalBonuses;i++){
			if(isBonusParchased[i] == 1){
			print("bonus #"+i+" is purchased");
			}
			else{
				print("bonus #"+i+" is NOT purchased");
			}
		}
	}
	
	void playSfx(AudioClip _sfx){
			GetComponent<AudioSource>().clip = _sfx;
			// Play is called only when the source is not already playing.
			if(!GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().Play();
			}
	}
}

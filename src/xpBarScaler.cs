/*
 * Shows the saved "userExperience" total as a bar and an arrow, and reads it again half a second
 * after the game is flagged finished. Each frame the bar's z position and z scale and the arrow's
 * z position are worked out in proportion to xp, then capped.
 */
using UnityEngine;
using System.Collections;

public class xpBarScaler : MonoBehaviour {
	public float xp;

	public GameObject arrowObject;

	bool fetchPrefs;
	void Start () {
		xp = PlayerPrefs.GetInt ("userExperience");
	}
	void Update () {
		if(GameObject.Find("___SceneGraph") && gameManager.GameIsFinished && fetchPrefs == false){
			StartCoroutine(delayedFetch());
		}
		this.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, (xp / 4650f) - 4.3f);
		this.transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, (xp / 2000f));

		arrowObject.transform.localPosition = new Vector3(arrowObject.transform.localPosition.x, arrowObject.transform.localPosition.y, (xp / 2450f) - 4.3f);
		// Example: xp 4650 gives bar z -3.3, scale 2.325 and arrow z about -2.40; the bar's z
		// reaches its 0 cap only above xp 19995.
		if(transform.localPosition.z > 0){
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y , 0f);
		}
		if(transform.localScale.z > 10){
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y , 10f);
		}
		if(arrowObject.transform.localPosition.z > 3.9f){
			arrowObject.transform.localPosition = new Vector3(arrowObject.transform.localPosition.x, arrowObject.transform.localPosition.y , 3.9f);
		}
	}
	//wait half a second to get data about player rank from campaign win menu
	IEnumerator delayedFetch (){
		yield return new WaitForSeconds (.5f);
		fetchPrefs = true;
		xp = PlayerPrefs.GetInt ("userExperience");
	}
}

/*
 * Handles the mode-selection menu. Each frame, until a choice is made, Update starts tapManager,
 * which raycasts from a new touch or the held mouse button. When the ray hits one of four named
 * mode buttons, tapManager flattens that button as press feedback, plays the click, sets
 * nowLoading.canFade, waits 0.6 seconds and then loads the matching scene. Pressing Escape returns
 * to the menu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class campaignManager : MonoBehaviour {

	public AudioClip clickOpen;
	bool disableDoubleTap;

	RaycastHit hitInfo;
	Ray ray;
	GameObject objectTapped;
	// Use this for initialization
	void Awake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		disableDoubleTap = false;
    }
	
	// Update is called once per frame
	void Update () {
		// A new coroutine starts on every frame with no choice made, and most of them end at once
		// through yield break.
		if(!disableDoubleTap)
			StartCoroutine (tapManager ());

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SceneManager.LoadScene("menu-c#");
		}
	}

	IEnumerator tapManager()
	{
		if (Input.touches.Length > 0 && Input.touches [0].phase == TouchPhase.Began) {
			ray = Camera.main.ScreenPointToRay (Input.touches [0].position);
		} else if (Input.GetMouseButton (0)) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		} else {
			yield break;
		}
			if (Physics.Raycast (ray, out hitInfo)) {
			objectTapped = hitInfo.transform.gameObject;

			switch(objectTapped.name)
			{
				case "Btn-StoryMode":
				{
					// This flag is set before the wait so that frames during the 0.6-second delay
					// start no coroutine that could pick a second mode.
					disableDoubleTap = true;
					hitInfo.transform.gameObject.transform.localScale = new Vector3(3.3f, 0.001f, 3.3f);

					playSfx (clickOpen);
					nowLoading.canFade = true;
					// The delay lets the click play and the overlay fade, which takes about half a
					// second, before the scene changes.
					yield return new WaitForSeconds (0.6f);
					SceneManager.LoadScene ("levelSelection-c#");
					break;
				}

				case "Btn-Ground-War-Mode":
				{
				disableDoubleTap = true;
				hitInfo.transform.gameObject.transform.localScale = new Vector3(3.3f, 0.001f, 3.3f);
					
					playSfx (clickOpen);
					nowLoading.canFade = true;
					yield return new WaitForSeconds (0.6f);
					SceneManager.LoadScene ("campaign_One_level_03-c#");
					break;
				}

				case "Btn-Air-War-Mode":
				{
					disableDoubleTap = true;
					hitInfo.transform.gameObject.transform.localScale = new Vector3(3.3f, 0.001f, 3.3f);
					
					playSfx (clickOpen);
					nowLoading.canFade = true;
					yield return new WaitForSeconds (0.6f);
					SceneManager.LoadScene ("campaign_One_level_02-c#");
					break;
				}

				case "Btn-AIvsAI-Mode":
				{
					disableDoubleTap = true;
					hitInfo.transform.gameObject.transform.localScale = new Vector3(3.3f, 0.01f, 3.3f);

					playSfx (clickOpen);
					nowLoading.canFade = true;
					yield return new WaitForSeconds (0.6f);
					SceneManager.LoadScene ("campaign_One_level_06-c#");

					break;
				}
			}
		}

	}

	void playSfx(AudioClip _sfx)
	{
		// The clip is always assigned, but Play starts only when the source is idle, so a clip
		// that is already playing is not restarted.
		GetComponent<AudioSource> ().clip = _sfx;
		
		if (!GetComponent<AudioSource> ().isPlaying) {
			GetComponent<AudioSource> ().Play ();
		}
		
	}




}

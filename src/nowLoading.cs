/*
 * Acts as a loading overlay. It is parked at y = -3 and made fully transparent at Start. Once
 * another script sets the static canFade, Update starts fade a single time, which moves the
 * overlay into view and raises alpha from 0 to 1.
 */
using UnityEngine;
using System.Collections;

public class nowLoading : MonoBehaviour {

	public static bool canFade = false;
	bool fadeFlag;
	// Use this for initialization
	void Start () {

		// The static field keeps its value across scene loads, so it is cleared here; otherwise a
		// value left over from the previous scene would start the fade at once.
		canFade = false;
		fadeFlag = false;
		transform.position = new Vector3 (0, -3, 0);
		GetComponent<Renderer> ().material.color = new Vector4 (GetComponent<Renderer> ().material.color.r, GetComponent<Renderer> ().material.color.g, GetComponent<Renderer> ().material.color.b, 0f);
	}
	
	// Update is called once per frame
	void Update () {
		if(canFade && !fadeFlag)
		{
			fadeFlag = true;
			StartCoroutine (fade ());
		}
	}

	IEnumerator fade()
	{
		transform.position = new Vector3 (0, 7.5f, 0);
		float t= 0f;
		while(t<1)
		{
			// Doubling deltaTime makes the fade take about half a second, and the last alpha may
			// slightly exceed 1.
			t+=Time.deltaTime*2;
			GetComponent<Renderer> ().material.color = new Vector4 (GetComponent<Renderer> ().material.color.r, GetComponent<Renderer> ().material.color.g, GetComponent<Renderer> ().material.color.b, t);
			yield return 0;
		}
	}
}

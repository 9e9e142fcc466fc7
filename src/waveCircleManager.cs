/*
 * Destroys its own object once target is gone, checking only after an initial three-second delay.
 */
using UnityEngine;
using System.Collections;

public class waveCircleManager : MonoBehaviour {

	internal GameObject target;
	
	private bool runUpdate;
	
	IEnumerator Start () { 
		runUpdate = false; 
		yield return new WaitForSeconds (3.0f);
		runUpdate = true;
	}

	void Update () {
		if (runUpdate) {
			if(!target) {
				Destroy(gameObject);
			}
		}
	}
}

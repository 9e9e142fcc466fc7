/*
 * Plays the assigned clip once through the object's AudioSource at start.
 */
using UnityEngine;


public class fxSoundPlayer : MonoBehaviour {
	public AudioClip sfx;
	void Start () {
			GetComponent<AudioSource>().PlayOneShot(sfx);

	}
	

}

using UnityEngine;

public class FxSoundPlayer : MonoBehaviour {
	public	AudioClip sfx;
	// Use this for initialization
	void Start () {
		// Plays once on Start without replacing the source's clip.
		GetComponent<AudioSource>().PlayOneShot(sfx);
	}

}

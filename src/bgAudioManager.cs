using UnityEngine;

public class bgAudioManager : MonoBehaviour 
{
	public AudioClip[] bgMusicArray; //tutte le musiche possibili.
	private AudioClip currentMusic; //la musica scelta casualmente sulla base dell'array di sopra.

	void Start()
	{
		// One track is chosen at random per scene and looped. The array must not be empty.
		currentMusic = bgMusicArray[Random.Range(0, bgMusicArray.Length)];
		playSfx();
	}

	void playSfx()
	{
		GetComponent<AudioSource>().clip = currentMusic;
		GetComponent<AudioSource>().loop = true;

		if (!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Play();
		}
	}
}

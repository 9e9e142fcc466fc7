/*
 * Picks one sound for a troop when it starts, based on its troopMover side and type. A player
 * troop plays its taunt once about 35 percent of the time, and otherwise loops a tank or plane
 * sound at full volume. Any other troop only loops a tank or plane sound, at half volume.
 */
using UnityEngine;

public class troopAudioManager : MonoBehaviour {
	
	public AudioClip[] tauntArray; 
	public AudioClip[] defaultPlaneSfx; 
	public AudioClip[] defaultTankSfx; 
	
	private AudioClip currentSfx; 

	void Awake() {
		// Chosen in Awake, so the clip is ready before Start decides whether to use it.
		currentSfx = tauntArray[Random.Range(0, tauntArray.Length)];
	}
	
	void Start () { 
		if (gameObject.GetComponent<troopMover>().troopAlliance == troopMover.troopSide.player) {
			// Random.value lies in 0 to 1, so the taunt plays about 35 percent of the time.
			if(Random.value > 0.65f)
				playTaunt(currentSfx, false, 1.0f);
			else {
				if(gameObject.GetComponent<troopMover>().troopAppliance == troopMover.troopType.ground)
					playTaunt(defaultTankSfx[Random.Range(0, defaultTankSfx.Length)], true, 1.0f);
				else if(gameObject.GetComponent<troopMover>().troopAppliance == troopMover.troopType.aerial) 
					playTaunt(defaultPlaneSfx[Random.Range(0, defaultPlaneSfx.Length)], true, 1.0f);
			}
		} else {
			if(gameObject.GetComponent<troopMover>().troopAppliance == troopMover.troopType.ground) {
			playTaunt(defaultTankSfx[Random.Range(0, defaultTankSfx.Length)], true, 0.5f);
			}
			else if(gameObject.GetComponent<troopMover>().troopAppliance == troopMover.troopType.aerial) {
				playTaunt(defaultPlaneSfx[Random.Range(0, defaultPlaneSfx.Length)], true, 0.5f);
			}
		}
	}
	
	private void playTaunt (AudioClip _audio, bool _loop, float _volume) {
		GetComponent<AudioSource>().clip = _audio; 
		GetComponent<AudioSource>().volume = _volume;
		if (_loop) { 
			GetComponent<AudioSource>().loop = true;
		}
		else {
			GetComponent<AudioSource>().loop = false;
		}
		
		// Play is only called when the source is idle.
		if (!GetComponent<AudioSource>().isPlaying) { 
			GetComponent<AudioSource>().Play();
		}	
	}
}

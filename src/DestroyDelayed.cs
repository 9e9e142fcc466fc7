using UnityEngine;

public class DestroyDelayed : MonoBehaviour {

	/// <summary>
	/// Seconds from Start until this GameObject is destroyed.
	/// </summary>
	public float destroyTime = 5f;

	// Use this for initialization
	void Start () {
				Destroy (gameObject, destroyTime);
	}

}

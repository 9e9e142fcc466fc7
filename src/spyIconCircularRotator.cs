/*
 * Circles the object at radius one third around its starting X and Z, leaving Y alone.
 */
using UnityEngine;

public class spyIconCircularRotator : MonoBehaviour {
	Vector3 startingPosition;

	void Start () {
		startingPosition = transform.position;
	}

	void Update () {
		transform.position = new Vector3(startingPosition.x + Mathf.Sin(Time.time * 3.5f) / 3, transform.position.y, startingPosition.z + Mathf.Cos(Time.time * 3.5f) / 3);
	}
}

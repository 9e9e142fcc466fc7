/*
 * Moves this object to the target's position plus offset every frame.
 */
using UnityEngine;

public class followTarget : MonoBehaviour 
{
	public GameObject targetToFollow;
	public Vector3 offset = new Vector3(0f, 0f, 0f);

	void Update()
	{
		transform.position = targetToFollow.transform.position + offset;
	}
}

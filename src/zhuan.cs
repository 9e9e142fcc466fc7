/*
 * Spins its object by RotationSpeed degrees each frame unless paused.
 */
using UnityEngine;

public class zhuan : MonoBehaviour
{
	public Vector3 RotationSpeed = Vector3.zero;
	void Update()
	{

		if (Time.timeScale == 0)
		{

			return;


		}
		transform.Rotate(RotationSpeed);

	}

}

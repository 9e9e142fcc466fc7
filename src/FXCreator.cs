/*
 * Spawns a cloud effect on a random side of the scene at repeating random intervals, but only in
 * about 70 percent of scene loads.
 */
using UnityEngine;
using System.Collections;

public class FXCreator : MonoBehaviour 
{

	public GameObject[] cloudFX;

	private bool canCreateCloud;
	private float cloudCreationDelay;
	private float cloudFxCreationChance = 0.3f;

	
	IEnumerator Start()
	{
		if (Random.value > cloudFxCreationChance)  //questa roba di cloudFx viene attivata in modo casuale sulla base dello script Random.
		{
			canCreateCloud = false;
			// Integer Random.Range excludes its maximum, so the first cloud comes after 5 to 19 s
			// and later ones come every 36 to 70.8 s (30 to 59 times 1.2).
			yield return new WaitForSeconds(Random.Range(5, 20));
			cloudCreationDelay = Random.Range(30, 60);
			canCreateCloud = true;
		}
	}
	
	void Update () 
	{
		if (canCreateCloud)
		{
			StartCoroutine(createCloudFX());
		}
	}

	IEnumerator createCloudFX()
	{
		// Cleared before the wait so Update does not start another copy every frame.
		canCreateCloud = false;

		Vector3 creationPos;
		
		if (Random.value > 0.5f)
		{
			creationPos = new Vector3(15f, 0.6f, -3.5f);
		}
		else
		{
			creationPos = new Vector3 (-15f, 0.6f, -3f);
		}
		
		GameObject tmpCloud = Instantiate(cloudFX[0], creationPos, Quaternion.Euler(0f,180f,0f));
		tmpCloud.name = "CloudFX";
		
		yield return new WaitForSeconds((cloudCreationDelay*1.2f));
		canCreateCloud = true;
	}
	
}

/*
 * Shows the remaining wave count on a 3D text every frame, starting from enemyMastermind's
 * numberOfWaves; zero or less shows Final Wave.
 */
using UnityEngine;

public class endlessManager : MonoBehaviour 
{
	public static int remainingWave;
	public GameObject enemyAI;
	public GameObject wave3dText;

	void Start()
	{
		remainingWave = enemyAI.GetComponent<enemyMastermind>().numberOfWaves;
	}

	void Update()
	{
		if (remainingWave > 0)
		{
			wave3dText.GetComponent<TextMesh>().text = remainingWave + " Wave to go";
		}
		else
		{
			wave3dText.GetComponent<TextMesh>().text = "Final Wave";
		}
	}
}

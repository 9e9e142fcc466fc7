using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The enemy side of a battle: one wave every waveDelay seconds until numberOfWaves waves are out.
/// In a wave each enemy and outlander base with more than one unit sends half of them at a base in
/// its reach that is not of its own side, launched by baseManager.createTroop as the
/// player's troops are.
/// </summary>
public class enemyMastermind : MonoBehaviour
{
	public int numberOfWaves;

	private float waveDelay = 8f;
	private int wavesSent;

	/// <summary>
	/// The first wave leaves after one delay, which also lets aerial bases fill nodesInReach in
	/// their Start. Waves stop for good once the battle is finished.
	/// </summary>
	IEnumerator Start()
	{
		while (wavesSent < numberOfWaves)
		{
			yield return new WaitForSeconds(waveDelay);

			if (gameManager.GameIsFinished)
			{
				yield break;
			}

			sendWave();
			wavesSent++;

			// Drives the endless mode text down to "Final Wave".
			if (endlessManager.remainingWave > 0)
			{
				endlessManager.remainingWave--;
			}
		}
	}

	/// <summary>
	/// Bases are looked up by tag on each wave, since captures change their sides during the
	/// battle. A target is picked at random among the reachable bases of another side.
	/// </summary>
	void sendWave()
	{
		GameObject[] bases = GameObject.FindGameObjectsWithTag("Base");

		foreach (GameObject sender in bases)
		{
			baseManager senderBase = sender.GetComponent<baseManager>();

			if (senderBase.baseAlliance != baseManager.baseSide.enemy && senderBase.baseAlliance != baseManager.baseSide.outlander)
			{
				continue;
			}

			if (senderBase.baseCurrentPopulation <= 1)
			{
				continue;
			}

			List<GameObject> targets = new List<GameObject>();

			foreach (GameObject other in bases)
			{
				if (other != sender && other.GetComponent<baseManager>().baseAlliance != senderBase.baseAlliance
					&& sceneGraph.checkPathBetweenBases(other, sender))
				{
					targets.Add(other);
				}
			}

			if (targets.Count > 0)
			{
				launchTroop(senderBase, targets[Random.Range(0, targets.Count)]);
			}
		}
	}

	/// <summary>
	/// Sends half the sender's units (rounded down) at _target; the sender keeps the rest.
	/// </summary>
	void launchTroop(baseManager _sender, GameObject _target)
	{
		int _power = _sender.baseCurrentPopulation / 2;

		if (_sender.baseAlliance == baseManager.baseSide.enemy)
		{
			_sender.createTroop(_target, _sender.gameObject, _power, troopMover.troopSide.enemy, "Enemy");
		}
		else
		{
			_sender.createTroop(_target, _sender.gameObject, _power, troopMover.troopSide.outlander, "Outlander");
		}

		_sender.baseCurrentPopulation -= _power;
	}
}

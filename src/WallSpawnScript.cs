/*
 * Builds an upward chain of wall modules, keeping them in nodes in spawn order so deleteLast can
 * destroy the oldest. During a boost, empty modules are spawned 30 units apart instead of random
 * modules 60 apart; after the boost, spawns use the bonus module until two have been placed.
 */
using UnityEngine;


using System;
using System.Collections.Generic;

public class WallSpawnScript : MonoBehaviour {
	public Transform emptyModule;

	public Transform bonusModule;



	public List<Transform> modules;
	public List<Transform> nodes;


	public int wallSpawned;
	public int seed;

	Transform temp;
	Transform lastSpawned;

	bool spawnable;
	public bool boostActive;

	bool spawnBonus;

	int bonusModuleSpawned;



	// Use this for initialization
	void Start () {
		wallSpawned = 1;
		// Requires at least one pre-placed node; the chain continues from the last one.
		lastSpawned = nodes [nodes.Count - 1];
	}
	
	// Update is called once per frame
	void Update () {

	
	}

	public void spawnNext()
	{
		seed--;
		// Reseeding Unity's global generator with a decreasing seed makes the module sequence
		// repeatable for a given starting seed, and it also resets random values for every other
		// user.
		UnityEngine.Random.seed = seed;

		if (!boostActive) {
						if (!spawnBonus) {
								int i = (UnityEngine.Random.Range (0, modules.Count));
								temp = Instantiate (modules [i], lastSpawned.position + (Vector3.up * 60), Quaternion.identity) as Transform;
								temp.parent = transform;
								lastSpawned = temp;
								nodes.Add (temp);
								wallSpawned++;
								return;
						}
						if (spawnBonus) {
								temp = Instantiate (bonusModule, lastSpawned.position + (Vector3.up * 60), Quaternion.identity) as Transform;
								temp.parent = transform;
								lastSpawned = temp;
								nodes.Add (temp);
								wallSpawned++;
								bonusModuleSpawned++;
								// Example: boost resets the count to 0, so the first two spawns
								// after it ends are bonus modules and the third is random again.
								if (bonusModuleSpawned == 2) {
										spawnBonus = false;
								}
								return;
						}
				}
		// Reached only while boosting, since both non-boost branches return.
		if (boostActive) 
		{
			temp = Instantiate (emptyModule, lastSpawned.position + (Vector3.up * 30), Quaternion.identity) as Transform;
			temp.parent = transform;
			lastSpawned = temp;
			nodes.Add (temp);
			wallSpawned++;
			spawnBonus = true;
		}
	}

	public void deleteLast()
	{
		// Removes the oldest module; throws if nodes is empty.
		Transform deleteMe = nodes [0];
		nodes.Remove (deleteMe);
		Destroy (deleteMe.gameObject);
	}
	
	public void boost()
	{
		bonusModuleSpawned = 0;
		boostActive = true;
		// Boost lasts two seconds; calling again restarts the bonus count and the two seconds.
		CancelInvoke("endBoost");
		Invoke ("endBoost", 2);
	}
	
	void endBoost()
	{
		boostActive = false;
	}

	public void updateSeed(int newseed)
	{
		seed = newseed;
	}


}

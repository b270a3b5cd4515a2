/*
 * Test scene that builds a random mix of animals from one prefab. Each body region keeps only the
 * parts belonging to a randomly picked animal, and the rest are destroyed. The creature is then
 * exploded and a new random one is spawned, in an endless two-second cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BlendimalExplosionScene : MonoBehaviour
{

	public GameObject BlendimalSpawnPoint;
	public GameObject BlendimalPrefab;
	GameObject therRock;
	string[] availableAnimals;
	// Use this for initialization
	void Start()
	{
		availableAnimals = new string[3];
		availableAnimals[0] = "MOLE";
		availableAnimals[1] = "RABBIT";
		availableAnimals[2] = "RHINO";
		// Rotated -90 degrees about the vertical axis; each respawn below uses the same pose.
		therRock = (GameObject)Instantiate(BlendimalPrefab, BlendimalSpawnPoint.transform.position, Quaternion.AngleAxis(-90, Vector3.up));
		pruneBodyParts(availableAnimals, therRock.GetComponentInChildren<BlendimalSharedProperties>());
		StartCoroutine(startTestSequence());
	}

	IEnumerator startTestSequence()
	{
		Debug.Log("start exploding test");
		while (true)
		{
			// Explode runs before the instance is destroyed, and the cycle respawns two seconds
			// later.
			therRock.GetComponentInChildren<BlendimalSharedProperties>().Explode();
			Destroy(therRock);
			yield return new WaitForSeconds(2);
			therRock = (GameObject)Instantiate(BlendimalPrefab, BlendimalSpawnPoint.transform.position, Quaternion.AngleAxis(-90, Vector3.up));
			pruneBodyParts(availableAnimals, therRock.GetComponentInChildren<BlendimalSharedProperties>());
			yield return new WaitForSeconds(2);
		}
	}
	/// <summary>
	/// Queues every part whose name contains none of the given animal names. Of the kept parts, it
	/// returns the last one whose name contains the first given name, or null if none does. For
	/// example, with ("RABBIT", "MOLE"), a RHINO part is queued for destruction and the RABBIT part
	/// is returned.
	/// </summary>
	private GameObject pruneBodyPart(List<GameObject> bodyParts, List<GameObject> killList, params string[] selectedAnimal)
	{
		GameObject returnObj = null;
		foreach (GameObject bodyPart in bodyParts)
		{
			bool kill = true;
			foreach (string animal in selectedAnimal)
			{
				if (bodyPart.name.Contains(animal))
				{
					kill = false;
					break;
				}
			}
			if (kill) { killList.Add(bodyPart); }
			else if (bodyPart.name.Contains(selectedAnimal[0])) { returnObj = bodyPart; }
		}
		return returnObj;
	}
	private void pruneBodyParts(string[] availableAnimals, BlendimalSharedProperties blendimal)
	{
		Dictionary<string, List<GameObject>> bodyPartName = blendimal.GetBodyParts();
		List<string> availableAnimalsTmp = new List<string>(availableAnimals);
		List<GameObject> killList = new List<GameObject>();
		// Eyes share the head's animal; ears and tail each get an independent pick.
		string selectedAnimal = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		pruneBodyPart(bodyPartName[Blender.HEADNAME], killList, selectedAnimal);
		pruneBodyPart(bodyPartName[Blender.LEFTEYENAME], killList, selectedAnimal);
		pruneBodyPart(bodyPartName[Blender.RIGHTEYENAME], killList, selectedAnimal);
		selectedAnimal = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		pruneBodyPart(bodyPartName[Blender.LEFTEARNAME], killList, selectedAnimal);
		pruneBodyPart(bodyPartName[Blender.RIGHTEARNAME], killList, selectedAnimal);
		selectedAnimal = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		pruneBodyPart(bodyPartName[Blender.TAILNAME], killList, selectedAnimal);
		string selectedAnimalFR = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		string selectedAnimalFL = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		// Each leg of a pair keeps the parts of both picked animals. If the picks differ, the part
		// each call returns is hidden, so the left leg shows only its own animal's part and the
		// right leg shows the other's.
		GameObject FL = pruneBodyPart(bodyPartName[Blender.FRONTLEFTLEGNAME], killList, selectedAnimalFR, selectedAnimalFL);
		GameObject FR = pruneBodyPart(bodyPartName[Blender.FRONTRIGHTLEGNAME], killList, selectedAnimalFL, selectedAnimalFR);
		if (selectedAnimalFR != selectedAnimalFL) { FL.renderer.enabled = false; FR.renderer.enabled = false; }


		selectedAnimalFR = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		selectedAnimalFL = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		FL = pruneBodyPart(bodyPartName[Blender.BACKLEFTLEGNAME], killList, selectedAnimalFR, selectedAnimalFL);
		FR = pruneBodyPart(bodyPartName[Blender.BACKRIGHTLEGNAME], killList, selectedAnimalFL, selectedAnimalFR);
		if (selectedAnimalFR != selectedAnimalFL) { FL.renderer.enabled = false; FR.renderer.enabled = false; }

		// Removes the tail's animal from the pool so the body never matches the tail. For example,
		// if the tail is RABBIT, the body is drawn from MOLE and RHINO.
		availableAnimalsTmp.Remove(selectedAnimal);
		selectedAnimal = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		pruneBodyPart(bodyPartName[Blender.BODYNAME], killList, selectedAnimal);



		// Parts are collected first and destroyed together at the end, after every region has been
		// chosen.
		foreach (GameObject go in killList) { Destroy(go); }
	}
	// Update is called once per frame
	void Update()
	{

	}
}

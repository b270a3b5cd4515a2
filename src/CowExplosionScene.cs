/*
 * Test scene that, every six seconds, spawns a blendimal from the prefab and makes it a random mix
 * of animals by destroying parts not belonging to each region's chosen animal. It then triggers
 * CowExplode two seconds later and destroys the instance. Unlike the rock scenes, nothing exists
 * until the first two-second wait ends.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CowExplosionScene : MonoBehaviour
{
	public GameObject BlendimalSpawnPoint;
	public GameObject BlendimalPrefab;
	GameObject therRock;
	string[] availableAnimals;
	// Use this for initialization
	void Start()
	{
		availableAnimals = new string[3];
		availableAnimals[0] = "RHINO";
		availableAnimals[1] = "RABBIT";
		availableAnimals[2] = "MOLE";

		StartCoroutine(startTestSequence());
	}

	IEnumerator startTestSequence()
	{
		Debug.Log("start exploding test");

		
		while (true)
		{
			yield return new WaitForSeconds(2);
			therRock = (GameObject)Instantiate(BlendimalPrefab, BlendimalSpawnPoint.transform.position, Quaternion.AngleAxis(-90, Vector3.up));
			pruneBodyParts(availableAnimals, therRock.GetComponentInChildren<BlendimalSharedProperties>());
			yield return new WaitForSeconds(2);
			// CowExplode is called before the instance is destroyed, then the loop waits two more
			// seconds before the next spawn.
			therRock.GetComponentInChildren<BlendimalSharedProperties>().CowExplode();
			Destroy(therRock);
			yield return new WaitForSeconds(2);
		}
	}
	
	/// <summary>
	/// Keeps parts whose names contain any of the given animals and queues the others for
	/// destruction. Returns the last kept part whose name contains the first given animal, or null
	/// when none does.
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
		// The head and both eyes share one random animal; the ears and the tail each draw again.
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
		// Both legs of a pair keep two animals' parts. When the two picks differ, the part each
		// call returns is hidden, leaving one visible leg per side from different animals.
		GameObject FL = pruneBodyPart(bodyPartName[Blender.FRONTLEFTLEGNAME], killList, selectedAnimalFR, selectedAnimalFL);
		GameObject FR = pruneBodyPart(bodyPartName[Blender.FRONTRIGHTLEGNAME], killList, selectedAnimalFL, selectedAnimalFR);
		if (selectedAnimalFR != selectedAnimalFL) { FL.renderer.enabled = false; FR.renderer.enabled = false; }


		selectedAnimalFR = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		selectedAnimalFL = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		FL = pruneBodyPart(bodyPartName[Blender.BACKLEFTLEGNAME], killList, selectedAnimalFR, selectedAnimalFL);
		FR = pruneBodyPart(bodyPartName[Blender.BACKRIGHTLEGNAME], killList, selectedAnimalFL, selectedAnimalFR);
		if (selectedAnimalFR != selectedAnimalFL) { FL.renderer.enabled = false; FR.renderer.enabled = false; }

		// The body's animal is drawn from the pool without the tail's animal, so with three
		// animals it picks from the remaining two.
		availableAnimalsTmp.Remove(selectedAnimal);
		selectedAnimal = availableAnimalsTmp[Random.Range(0, availableAnimalsTmp.Count)];
		pruneBodyPart(bodyPartName[Blender.BODYNAME], killList, selectedAnimal);

		// Destruction happens only after every region has been decided.
		foreach (GameObject go in killList) { Destroy(go); }
	}

	// Update is called once per frame
	void Update()
	{

	}
}

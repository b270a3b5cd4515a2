/*
 * Endless test loop that explodes the scene's rock and spawns a fresh one from the prefab two
 * seconds later, then explodes that one after two more seconds.
 */
using UnityEngine;
using System.Collections;

public class RockExplosionScene : MonoBehaviour 
{
	public GameObject rock;
	public GameObject rockPrefab;
	GameObject therRock;
	Vector3 pos;
	// Use this for initialization
	void Start()
	{
		therRock = rock;
		// Every respawn goes to the first rock's starting position.
		pos = therRock.transform.position;
		StartCoroutine(startTestSequence());
	}

	IEnumerator startTestSequence()
	{
		Debug.Log("start exploding test");
		
		while (true)
		{
			therRock.GetComponentInChildren<Destructable>().Explode();
			yield return new WaitForSeconds(2);
			therRock = (GameObject)Instantiate(rockPrefab, pos, Quaternion.identity);
			yield return new WaitForSeconds(2);
			
		}
	}
	// Update is called once per frame
	void Update()
	{

	}
}

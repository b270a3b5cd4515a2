/*
 * Moves this object each frame by the camera's movement, scaled by speed and divided by the log of
 * their starting distance.
 */
using UnityEngine;

public class Parralax : MonoBehaviour
{
	private Transform camera;
	private Vector3 oldCamPos;
	private float distToCam;
	public float speed = 1;
	// Use this for initialization
	void Start ()
	{
		camera = Camera.mainCamera.transform;
		distToCam = Vector3.Distance(transform.position, camera.position);
		oldCamPos = camera.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 moveDist = camera.position - oldCamPos;
		oldCamPos = camera.position;
		// With a distance of 10, ln 10 is about 2.3, so at speed 1 the object moves about 43% of
		// the camera's step.
		Vector3 toAdd = moveDist * speed / Mathf.Log(distToCam);
		transform.position += toAdd;
	}
}

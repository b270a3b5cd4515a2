/*
 * Flashes a spinning star when an animal is spawned here.
 */
using UnityEngine;

public class VictimSpawnPoint : MonoBehaviour {
    private const string STARNAME = "Plane";
    private Transform starTrans;
    private Renderer rend;
    private static Vector3 STARSIZE = new Vector3(1.5f, 1.5f, 1.5f);
    private const float flashSpeed = 10f;
    private const float rotateSpeed= 100f;
    void Start () {
        starTrans = transform.FindChild(STARNAME);
        rend = starTrans.renderer;
	}
	
	// Update is called once per frame
	void Update () {
	    // After POW resets the scale to zero, the star grows toward STARSIZE and spins each frame.
	    starTrans.localScale = Vector3.Lerp(starTrans.localScale, STARSIZE, flashSpeed * Time.deltaTime);
        starTrans.Rotate(0, rotateSpeed * Time.deltaTime, 0);
        // The star hides once its squared distance from full size falls below 0.001.
        if (Vector3.SqrMagnitude(starTrans.localScale - STARSIZE) < 0.001f) {
            rend.enabled = false;
        }
    }

    public void POW() {
        // Turns the spawn point to face the camera before the star is shown.
        transform.LookAt(Camera.mainCamera.transform);
        rend.enabled = true;
        starTrans.localScale = Vector3.zero;
    }
}

using UnityEngine;

public class Background : MonoBehaviour {

	private const string LEVELBORDERSNAME = "LevelBorders";

	private Transform camTrans;
	private Vector2 bordermin;
	private Vector2 bordermax;

	// Use this for initialization
	void Start () {
		camTrans = Camera.mainCamera.transform;
		LevelBorders lb = GameObject.Find(LEVELBORDERSNAME).GetComponent<LevelBorders>();
		// Borders span six times the level size each way from its centre.
		bordermin = (Vector2)lb.transform.position - 6*lb.size;
		bordermax = (Vector2)lb.transform.position + 6*lb.size;
	}
	
	// Update is called once per frame
	void Update () {
		//find the fraction of level width/height the camera is at:
		float linex = (camTrans.transform.position.x -bordermin.x)/(bordermax.x - bordermin.x);
		float liney = (camTrans.transform.position.y -bordermin.y)/(bordermax.y - bordermin.y);

		transform.position = new Vector3(1-linex, 1-liney, 0);
	}
}

/*
 * Parents Blendimal-tagged colliders to this transform while inside the trigger, so they move with
 * it, and sets their parent to null on exit.
 */
using UnityEngine;

public class BlendimalGrapper : MonoBehaviour {

	const string BLENDIMALTAG = "Blendimal";

	void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == BLENDIMALTAG)
		{
			c.transform.parent = transform;
		}
	}

	void OnTriggerExit (Collider c) {
		if (c.gameObject.tag == BLENDIMALTAG)
		{
			c.transform.parent = null;
		}
	}
}

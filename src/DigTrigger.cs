/*
 * Flags an entering Blendimal as in a diggable zone and stores this trigger's parent as that zone;
 * on exit only the flag is cleared, so DiggableZone keeps its last value.
 */
using UnityEngine;

//Marks the Blendimal as being inside a diggable zone.
public class DigTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == "Blendimal")
		{
			BlendimalSharedProperties state = c.gameObject.GetComponent<BlendimalSharedProperties>();
			state.InDigableZone = true;
			state.DiggableZone = transform.parent.gameObject;
		}
	}

	void OnTriggerExit(Collider c) {
		if (c.gameObject.tag == "Blendimal")
		{
			BlendimalSharedProperties state = c.gameObject.GetComponent<BlendimalSharedProperties>();
			state.InDigableZone = false;
		}
	}
}

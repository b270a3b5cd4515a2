/*
 * Starts the Blender's blending sequence when the left mouse button is released over this object
 * and the blender reports it is ready.
 */
using UnityEngine;

public class BlenderButton : MonoBehaviour {
    private const string BLENDERNAME = "Blender";
    private Blender blender;

	// Use this for initialization
	void Start () {
        blender = GameObject.Find(BLENDERNAME).GetComponent<Blender>();
	}

    void OnMouseOver() {
        if (Input.GetMouseButtonUp(0)) {
            if (blender.ReadyToBlend) {
                StartCoroutine(blender.BlendingSequence());
            }
        }
    }
}

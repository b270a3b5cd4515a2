using UnityEngine;

/// <summary>
/// Allows the player to toggle the text on the ground, in the case that  the player doesn't need the text to guide him.
/// </summary>
public class TutorialText : MonoBehaviour
{
	/// <summary>
	/// Each right-button press flips the visibility, which then holds until the next press.
	/// </summary>
	void Update()
	{
		// Toggle the text showing when the right mouse button is clicked.
		if (Input.GetMouseButtonDown(1))
			renderer.enabled = !renderer.enabled;
	}
}

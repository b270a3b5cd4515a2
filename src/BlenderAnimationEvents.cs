/*
 * Passes an animation event on to the environment sound manager so it plays the blender-ready
 * effect.
 */
using UnityEngine;

public class BlenderAnimationEvents : MonoBehaviour
{
	private EnvironmentSoundManager sound;
	// Use this for initialization
	void Start()
	{
		// The search starts two levels up, at the grandparent, and covers all of that object's
		// children.
		sound = transform.parent.parent.GetComponentInChildren<EnvironmentSoundManager>();
		if (!sound)
		{
			Debug.LogError("Could not find environment sounds: BlenderAnimationEvents.cs");
		}
	}

	public void playBlenderReadyEffect()
	{
		sound.playBlenderReadyEffect();
	}
}

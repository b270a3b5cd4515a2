/*
 * Loops the default animation, starting at a random time so instances play out of sync.
 */
using UnityEngine;

public class RandomAnimationTimePlayer : MonoBehaviour 
{
	// Use this for initialization
	void Start()
	{
		animation.wrapMode = WrapMode.Loop;
		animation[animation.clip.name].time = Random.Range(float.Epsilon, animation[animation.clip.name].length);
	}
}

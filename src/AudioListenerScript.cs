using UnityEngine;
using System.Collections;

/// <summary>
///Audio listener for blendimal's. Stays at the blender's exit, unless Blendimal is alive, in which case it is in Blendimal's position. 
/// </summary>
public class AudioListenerScript : MonoBehaviour {

	private Transform blenderExit;
	private bool followBlendimal = false;
	private Transform blendimalPosition;
	private float waitTimeInSeconds = 2;

	// Use this for initialization
	void Start () {
		// The parent is used as the blender exit, so this object must have one.
		blenderExit = transform.parent;
	}
	
	/// <summary>
	/// Update the position of the AudioListenerScript.
	/// </summary>
	void Update () {
		// A destroyed blendimal tests false here.
		if (blendimalPosition) {
			followBlendimal = true;
			// Only x and y track; z is held at 10.
			transform.position = new Vector3(
				blendimalPosition.position.x,
				blendimalPosition.position.y,
				10);
		} else if (followBlendimal) {
			// Meanwhile the listener holds its last spot. A coroutine starts each frame until the
			// first one clears the flag 2 s later.
			StartCoroutine(waiting(waitTimeInSeconds));
		}else{
			transform.position = new Vector3(
				blenderExit.position.x,
				blenderExit.position.y,
				10);
		}
	}
	
	/// <summary>
	/// Sets the transform of the blendimal.
	/// </summary>
	/// <param name='transform'>
	///A Transform of the blendimal.
	/// </param>
	public void setTransform(Transform transform){
		blendimalPosition = transform;
	}
	
	/// <summary>
	/// Waits for the specified seconds.
	/// </summary>
	/// <returns>
	/// The coroutine enumerator.
	/// </returns>
	/// <param name='s'>
	/// The amount of seconds to wait.
	/// </param>
	IEnumerator waiting (float s){
		yield return new WaitForSeconds (s);
		followBlendimal = false;
	}
}

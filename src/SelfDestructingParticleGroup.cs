using UnityEngine;


/// <summary>
/// Causes all the particle emitters within this object to destruct as soon as they are all done emitting.
/// </summary>
public class SelfDestructingParticleGroup : MonoBehaviour {
	
	// Assume there can be at most one particle emitter per child object.
	private ParticleEmitter[] emitters;
	
	// Use this for initialization
	void Start () {
		// Emitters are collected once here; any added later are not watched.
		emitters = GetComponentsInChildren<ParticleEmitter>();
	}
	
	// Update is called once per frame
	void Update () {
		bool shouldDestroy = true;
		
		for (int i = 0; i < emitters.Length; i++)
		{
			// Destroyed emitters compare equal to null. The group goes once all of them are gone,
			// or at once if it had none.
			if (emitters[i] != null)
			{
				// Particle effect exists.		
				shouldDestroy = false;
				break;
			}
		}
		
		if (shouldDestroy)
		{
			Destroy(this.gameObject);
		}
	}
}

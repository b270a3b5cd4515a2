using UnityEngine;

//The object which should activate the explosion; Means the RHINO always only hits the "charge obstacle" once, even if several colliders exist within it.
public class ChargeTrigger : MonoBehaviour {

	public Destructable Target;

	private EnvironmentSoundManager sound;

	public GameObject particles;

	public float explosionForce = 1000;
	public float explosionRadius = 10;
	public float explosionUpMod = 5;
	public float explosionTorque = 100;

	void Start()
	{
		sound = GameObject.Find("EnvironmentSoundManager").GetComponent<EnvironmentSoundManager>();
	}

	void OnTriggerEnter(Collider c) {
		//INCOME COLLIDER MUST BE CHARGE BLENDIMAL!
		if (c.gameObject.tag == "Blendimal")
		{
			BlendimalStateMachine state = c.gameObject.GetComponent<BlendimalStateMachine>();
			if (state.CurrentState == BlendimalStateMachine.PossibleStates.Charge)
			{
				sound.playRhinoHit (false);
				Target.Explode();
			}
		}
	}

	/// <summary>
	/// Repeats the enter check every physics step so a Blendimal that starts charging while already
	/// inside still triggers.
	/// </summary>
	void OnTriggerStay(Collider c) {
		OnTriggerEnter(c);
	}
}

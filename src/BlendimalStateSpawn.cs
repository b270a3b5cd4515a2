/*
 * Spawn state: on entry the blendimal shrinks to a tenth of its size and plays the pop clip, then
 * fades into falling. Each frame its scale eases toward full size. On landing it asks for Walk,
 * which the machine requires as the only exit, and ExitState sets the scale to exactly 1.
 */
using UnityEngine;

public class BlendimalStateSpawn : BlendimalState {

	private const float CROSSFADETIME  = 0.3f;
	private const float SCALESPEED	   = 0.05f;
	
	
	private static Vector3 INITIALSCALE = new Vector3( 0.1f
													  , 0.1f
													  , 0.1f );
	
	
	private string POPANIMATIONNAME	   = "Tube Pop";
	private string FALLANIMATIONNAME   = "Falling";

	
	public override void Start() {
		base.Start();
		rigTrans.animation[POPANIMATIONNAME].wrapMode = WrapMode.Loop;
		isAbility = false;
	}
	
	
	public override void EnterState() {
		transform.localScale = INITIALSCALE;
		rigTrans.animation.Play( POPANIMATIONNAME );
		rigTrans.animation.CrossFade( FALLANIMATIONNAME, CROSSFADETIME );
	}
	
	
	public override void OnUpdate() {
		// The blend factor is 0.05 × (1 + dt)²; at dt = 0.02 that is about 0.052, so each frame
		// closes roughly 5% of the remaining gap.
		transform.localScale = Vector3.Lerp( transform.localScale, Vector3.one, SCALESPEED * (1 + Time.deltaTime) * ( 1 + Time.deltaTime ) );
	}
	
	
	public override void OnFixedUpdate() {
		if ( stateMachine.Grounded ) {
			stateMachine.NextState = stateMachine.DefaultState;
		}
	}
	
	public override void ExitState() {
		// Keep orientation X
		Vector3 newScale = Vector3.one;
		// Dividing x by its absolute value gives ±1, so the result is (±1, 1, 1).
		newScale.x *= transform.localScale.x / Mathf.Abs( transform.localScale.x );
		transform.localScale = newScale;
	}
}

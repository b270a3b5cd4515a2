/*
 * Falling state: it crossfades to the falling animation on entry and, every physics step, requests
 * the default state once the toe trigger reports ground.
 */
using UnityEngine;

public class BlendimalStateFall : BlendimalState {
	
	
	private const float CROSSFADETIME  = 0.3f;
	
	private const string FALLANIMATION = "Falling";
	
	
	private Animation anim;
	
	
	public override void Start() {
		base.Start();
		isAbility = false;
		anim = rigTrans.animation;
	}
	
	
	public override void OnFixedUpdate()
	{
		if (stateMachine.Grounded) {
			stateMachine.NextState = stateMachine.DefaultState;
		}
	}
	
	
	public override void EnterState() {
		anim.CrossFade( FALLANIMATION, CROSSFADETIME );
	}
}

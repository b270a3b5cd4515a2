/*
 * Walking state: it plays the walk cycle at four times normal speed and drives horizontal velocity
 * from the facing. It asks for Fall whenever the toe trigger loses ground.
 */
using UnityEngine;

public class BlendimalStateWalk : BlendimalState 
{
	private const float ANIMATIONSCALE = 4.0f;
	private const string ANIMATIONNAME = "Walk Cycle";
	private const float CROSSFADETIME  = 0.3f;
	

	private Animation anim;
	private float     speed = 7f;
	
	
	public override void Start()
	{
		base.Start();
		anim = rigTrans.animation;
		anim.playAutomatically = true;
		anim.wrapMode 		 = WrapMode.Loop;
		isAbility = false;
	}
	
	public override void EnterState()
	{
		anim[ANIMATIONNAME].speed = ANIMATIONSCALE;
		anim.CrossFade(ANIMATIONNAME, CROSSFADETIME);
	}
	
	
	public override void OnFixedUpdate() {
		Vector3 velocity = rigidbody.velocity;
		// Only x is set, so gravity keeps acting on y. Facing -x gives an x velocity of -7.
		velocity.x = speed * transform.forward.normalized.x;
		rigidbody.velocity = velocity;

		if ( !stateMachine.Grounded ) {
			stateMachine.NextState = BlendimalStateMachine.PossibleStates.Fall;
		}
	}
}

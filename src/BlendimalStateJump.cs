/*
 * Jump state: it launches the blendimal on a diagonal, waits for the jump animation to finish,
 * then asks for Fall. A toe contact during the jump ends it early by asking for the default state.
 */
using UnityEngine;
using System.Collections;

public class BlendimalStateJump : BlendimalState
{
	private const string JUMPANIMATION = "Jump 3";
	private const float  CROSSFADETIME = 0.3f;
	
	private const float  JUMPTHRUST_X  = 12f;
	private const float  JUMPTHRUST_Y  = 12f;

	

	private Animation anim;
	
	private float   oldY;


	public override void Start()
	{
		base.Start();
		isAbility = true;
		anim = rigTrans.animation;
	}


	public override void EnterState()
	{
		isReadyToExitState = false;

		sound.playBunnyAction();

		// Started by name so that a jump entered again stops the wait of the one it cut short.
		StopCoroutine( "jumpThenFall" );
		StartCoroutine( "jumpThenFall" );
	}


	public override void OnUpdate()
	{
		if ( isReadyToExitState )
			stateMachine.NextState = BlendimalStateMachine.PossibleStates.Fall;
	}
	
	
	IEnumerator jumpThenFall() {
		transform.rigidbody.velocity = Vector3.zero;
		
		anim.CrossFade( JUMPANIMATION, CROSSFADETIME );
		// The sign of localScale.x encodes facing, because Turn negates it. A scale.x of -1 gives
		// a velocity of (12, 12); a scale.x of 1 gives (-12, 12).
		transform.rigidbody.velocity = new Vector3( (-1) * transform.localScale.x * JUMPTHRUST_X, JUMPTHRUST_Y );
		// The wait matches the clip length, so Fall is requested only after the jump animation
		// ends.
		yield return new WaitForSeconds( anim[JUMPANIMATION].length );
		
		isReadyToExitState = true;
	}

	
	public override void OnToeCollision(Collider c)
	{
		stateMachine.NextState = stateMachine.DefaultState;
	}
}

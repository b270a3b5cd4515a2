/*
 * Digging state: on entry it moves the blendimal to layer 10 with gravity off, and each physics
 * step it steers along a diagonal that heads down while the Dig ability is held and up otherwise.
 * A nose hit flips the vertical heading. Leaving a DigTrigger volume starts a short timer that
 * levels the heading and raises isReadyToExitState, which OnUpdate turns into a request for the
 * default state.
 */
using UnityEngine;
using System.Collections;

public class BlendimalStateDig : BlendimalState
{
	private const string DIGANIMATION		= "Digging";
	private const string DIGABLECOLLIDERTAG = "Ground";


	private Dig		digAbility;
	private float	digSpeed = 7.0f;
	
	private bool leaving = false;

	private bool MoveY = true;

	private Coroutine trMoveUp = null;
	
	public  GameObject dustPrefab;
	private ParticleEmitter dustEmitter;
	
	
	public override void Start()
	{
		base.Start();
		isAbility = true;
		digAbility = GetComponentInChildren<Dig>();
		
		
		// These calls turn off collisions between layer 10, where EnterState puts the blendimal,
		// and layers 8 and 9; collisions between 9 and 15 are also turned off.
		Physics.IgnoreLayerCollision( 8, 10, true );

		Physics.IgnoreLayerCollision( 9, 10, true );

		Physics.IgnoreLayerCollision( 9, 15, true );

	}
	
	
	public override void EnterState()
	{
		isReadyToExitState = false;
		rigTrans.animation.Play( DIGANIMATION );

		if ( !digAbility )
			Debug.LogError( "Could not find dig ability in children (BlendimalStateDig)" );
		
		gameObject.layer = 10;
		rigidbody.useGravity 	 = false;
		rigidbody.velocity 		 = new Vector3( 0.0f, 0.0f, 0.0f );
		
		leaving = false;
		
		sound.toggleMole();
	}


	public override void OnUpdate()
	{
		if ( isReadyToExitState )
			stateMachine.NextState = stateMachine.DefaultState;
	}

	
	public override void ExitState()
	{
		sound.toggleMole();
		
		gameObject.layer = 8;
		rigidbody.useGravity 	 = true;
	}
	
	
	public override void OnFixedUpdate()
	{
		// Project (x,0,0) and (0,y,0)
		Vector3 xUnitVector 	= Vector3.Normalize((Vector3.right) * Vector3.Dot( transform.forward, Vector3.right ));
		// The x part is a unit vector along +x or -x by the sign of forward.x, and the y part
		// points down while held, else up. Both are halved and scaled by digSpeed, so facing +x
		// while holding gives (3.5, -3.5, 0).
		Vector3 yUnitVector;
		
		if ( digAbility.SetHold && MoveY )
		{		
			MoveY = true;	
			
			yUnitVector 			= -Vector3.Normalize((Vector3.up) * Vector3.Dot( transform.up, Vector3.up ));
				
		}
		else if ( MoveY )
			yUnitVector 			= Vector3.Normalize((Vector3.up) * Vector3.Dot( transform.up, Vector3.up ));
		
		else
		{
			yUnitVector = new Vector3( 0.0f, 0.0f, 0.0f );
		}

		Vector3 result 		 = xUnitVector * 0.5f + yUnitVector * 0.5f; 
		result 				 = result * digSpeed;
		rigidbody.velocity 	 = result;
	
		// Turns the body toward its velocity by 5 × deltaTime each step; this stops once leaving
		// is set, so it does not undo the levelling done on exit.
		if ( MoveY && !leaving )
			transform.rotation = Quaternion.Lerp( transform.rotation, Quaternion.LookRotation( Vector3.Normalize( result ) ), 5 * Time.deltaTime );
	}
	
	
	public void setMoveY() { MoveY = true; }
	
	
	IEnumerator tryMovingUp()
	{
		yield return new WaitForSeconds( 1.0f );
		
		MoveY = true;
		
	}
	
	
	public override void OnNoseCollision(Collider c)
	{
		Debug.Log (c.gameObject.name);
		
		// Negating y mirrors the heading, so a nose hit while tunnelling down sends it up.
		Vector3 target = transform.forward;
		target.y = -target.y;
		transform.forward = target;
		
		StopCoroutine( "waitThenExitDigState" );
	}
	
	
	public override void OnBlendimalTriggerExit(Collider c)
	{
		if ( c.gameObject.tag == "DigTrigger" )
		{
			StartCoroutine( waitThenExitDigState( 0.3f ) );
			leaving = true;		
		}
	}
	
	
	public override void OnBlendimalTriggerEnter( Collider c )
	{
		Debug.Log( c.gameObject.tag + " " + stateMachine.CurrentState );
		
		if ( c.gameObject.tag == "DigTrigger" )
		{
		}
	}
	
	
	/// <summary>
	/// The loop body runs once: it waits waitTime seconds (0.3 from the trigger exit), snaps
	/// forward to ±x, then flags the state ready to exit.
	/// </summary>
	IEnumerator waitThenExitDigState( float waitTime )
	{
		bool exit = false;
		
		while ( !exit )
		{
			yield return new WaitForSeconds( waitTime );
			
			exit = true;
		}
		
		Vector3 target = Vector3.Normalize( Vector3.right * Vector3.Dot( transform.forward, Vector3.right ) );
		transform.forward = target;
		
		isReadyToExitState = true;
	}
}

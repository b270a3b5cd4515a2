/*
 * Flying state: on entry it turns gravity off and gives a small upward push. Each frame it sets a
 * diagonal velocity, climbing while the Fly ability is held and sinking otherwise. A toe contact
 * marks it ready, and the next OnUpdate requests the default state.
 */
using UnityEngine;

public class BlendimalStateFly : BlendimalState 
{	
	
	private const float CROSSFADETIME = 1f;
	private const string ANIMATIONNAME = "Inflate Loop";

	private Animation anim;
	private Fly flyAbility;
	private float flySpeed = 7f;
	
	public override void Start()
	{
		base.Start();
		isAbility = true;
		flyAbility = GetComponentInChildren<Fly>();
		anim = rigTrans.animation;
	}
	
	public override void EnterState()
	{
		isReadyToExitState = false;
		     
		if ( !flyAbility )
			Debug.LogError( "Could not find dig ability in children (BlendimalStateFly)" );
		
		anim.CrossFade( ANIMATIONNAME, CROSSFADETIME );
		rigidbody.useGravity = false;
		rigidbody.AddForce( 0, 100, 0 );
		
	}
	
	public override void ExitState()
	{
		rigidbody.useGravity = true;
		// Levels the heading to ±x so the walk that follows moves horizontally.
		transform.forward = Vector3.Normalize( Vector3.right * Vector3.Dot( transform.forward, Vector3.right ) );
	}
	
	
	public override void OnUpdate()
	{
		
		if ( isReadyToExitState )
			stateMachine.NextState = stateMachine.DefaultState;
		
		// Each axis is a unit vector halved and scaled by flySpeed, so facing +x while holding
		// gives velocity (3.5, 3.5, 0) and releasing gives (3.5, -3.5, 0).
		Vector3 xUnitVector 	 = Vector3.Normalize((Vector3.right) * Vector3.Dot( transform.forward, Vector3.right ));
		Vector3 yUnitVector;

		if ( flyAbility.SetHold )
		{
			
			yUnitVector = Vector3.Normalize( Vector3.up * Vector3.Dot( transform.up, Vector3.up ) );
			// Called every frame; after the first call the target clip is already playing.
			anim.CrossFade( ANIMATIONNAME, CROSSFADETIME );
	 	}
		else
		{
			anim.CrossFade( "Falling", CROSSFADETIME );
			yUnitVector = -Vector3.Normalize( Vector3.up * Vector3.Dot( transform.up, Vector3.up ));
		}

		Vector3 distance 		 = xUnitVector * 0.5f + yUnitVector * 0.5f;			
		distance 			  	 = distance * flySpeed;
		rigidbody.velocity   	 = distance;
		
	}
	
	
	public override void OnToeCollision(Collider c)
	{
		isReadyToExitState = true;
	}
}

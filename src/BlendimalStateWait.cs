/*
 * Waiting state: it idles while the Wait ability is held and asks for the default state once it is
 * released. At random intervals it plays one of the bored animations and queues the idle loop
 * after it.
 */
using UnityEngine;

public class BlendimalStateWait : BlendimalState 
{	
	private const float  CROSSFADETIME   = 0.3f;
	private const float  MINBOREDWAIT	 = 0.5f;
	private const float  MAXBOREDWAIT	 = 2f;
	
	private const string IDLEANIMATION 	 = "Idle";
	
	private static string[] BOREDANIMATIONS = { "Blinking"
											   , "Head Shake"
										 	   , "Suspecious"
										       , "Dance"
										       , "Scratch Ear"
										       , "Sitting" };

	
	private Wait waitAbility;
	private Animation anim;
	 	
	private float t0;
	private float boredTime;
	
	
	public override void Start()
	{
		base.Start();
		isAbility = true;
		waitAbility = GetComponentInChildren<Wait>();
		anim = rigTrans.animation;
		
		anim[IDLEANIMATION].wrapMode = WrapMode.Loop;
		
		foreach( string animation in BOREDANIMATIONS )
		{
			anim[ animation ].wrapMode = WrapMode.Once;
		}
	}
	
	public override void EnterState()
	{
		anim.CrossFade( IDLEANIMATION, CROSSFADETIME );
		// The first bored animation comes 0.5 to 2 seconds after entry.
		boredTime = Time.time + Random.Range( MINBOREDWAIT, MAXBOREDWAIT );
		
		rigidbody.velocity = Vector3.zero;
	}
	


	public override void OnUpdate()
	{
		if ( waitAbility.SetHold ) // Waiting...
		{
			if ( Time.time > boredTime ) // Bored...
			{
				// The integer Random.Range excludes its upper bound, so any of the six names can
				// be picked.
				string nextAnimation = BOREDANIMATIONS[ Random.Range( 0, BOREDANIMATIONS.Length ) ];
				// The next pick waits for this clip's full length plus 0.5 to 2 seconds, so the
				// bored animations never overlap.
				boredTime = Time.time + anim[nextAnimation].length + Random.Range( 0.5f, 2 );
				
				anim.CrossFade( nextAnimation, CROSSFADETIME );
				Debug.Log (nextAnimation);
				anim.CrossFadeQueued( IDLEANIMATION, CROSSFADETIME );
			}
		
		}
		else
			stateMachine.NextState = stateMachine.DefaultState;
	}
}

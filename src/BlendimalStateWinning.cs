/*
 * Winning state: it plays the launch animation at two-thirds speed, starting 2 seconds into the
 * clip. The state machine never leaves this state.
 */
using UnityEngine;

public class BlendimalStateWinning : BlendimalState 
{	
	private static string BLENDIMALCHAIRANIMATION = "Launch";
	private static float  BLENDIMALLAUNCHANIMATIONSPEED = .67f; // slow down launch
	
	public override void Start()
	{
		base.Start();
		isAbility = false;
	}
	
	public override void EnterState()
	{
		rigTrans.animation[BLENDIMALCHAIRANIMATION].speed = BLENDIMALLAUNCHANIMATIONSPEED;
		rigTrans.animation.Play( BLENDIMALCHAIRANIMATION );

		// The time is set after Play, so playback begins 2 seconds into the clip.
		rigTrans.animation[BLENDIMALCHAIRANIMATION].time = 2;
	}
}

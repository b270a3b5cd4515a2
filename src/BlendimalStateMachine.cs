/*
 * Keeps one BlendimalState component per enum value and forwards Unity's update, collision and
 * trigger callbacks to the running one. States ask for a change by writing NextState. FixedUpdate
 * checks the transition rules, calls ExitState on the old state and EnterState on the new one, and
 * then runs OnFixedUpdate. The nose and toe child triggers are wired in Start; Grounded and the
 * collision handlers depend on that wiring.
 */
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;

public class BlendimalStateMachine : MonoBehaviour
{	
	public enum PossibleStates { Winning=0, Walk, Jump, Charge, Dig, Fall, Wait, Fly, Explode, Spawn, Inactive }
	public PossibleStates NextState;
	public BlendimalSharedProperties sharedProperties;
	private Dictionary<PossibleStates, BlendimalState> states;
    private EnvironmentSoundManager environmentSound;
	private CameraControl cameraControl;
    private AudioListenerScript audioListener;
	
	private const string NOSENAME 	 = "Nose";
	private const string TOENAME 	 = "Toe";
	private const string ENVIRONMENTSOUNDMANAGERNAME = "EnvironmentSoundManager";
	private const string BLENDEREXITTAG = "BlenderExit";
	

	
	private PossibleStates runningState;
	private const PossibleStates defaultState = PossibleStates.Walk;
	
	private List<Ability> abilities;

	private SubscribableTrigger toe;
	
	public enum CollisionSide { Top, Bottom, Right, Left, Side, Undecided }
	
	
	private BoxCollider boxCollider;

	
	private void Awake() {
		// The list is created in Awake so that addAbility works even if it is called before Start.
		abilities = new List<Ability>();
	}
	
	
	private void Start() {
		boxCollider = GetComponent<BoxCollider>();
		
		// Inactive gets no entry, so the lookups below expect runningState and NextState to hold
		// one of the ten registered values.
		states = new Dictionary<PossibleStates, BlendimalState>();
		
		states.Add( PossibleStates.Winning, gameObject.GetComponent<BlendimalStateWinning>() );
		states.Add( PossibleStates.Walk,	gameObject.GetComponent<BlendimalStateWalk>() );
		states.Add( PossibleStates.Jump, 	gameObject.GetComponent<BlendimalStateJump>() );
		states.Add( PossibleStates.Charge, 	gameObject.GetComponent<BlendimalStateCharge>() );
		states.Add( PossibleStates.Dig, 	gameObject.GetComponent<BlendimalStateDig>() );
		states.Add( PossibleStates.Fall,	gameObject.GetComponent<BlendimalStateFall>() );
		states.Add( PossibleStates.Wait, 	gameObject.GetComponent<BlendimalStateWait>() );
		states.Add( PossibleStates.Fly, 	gameObject.GetComponent<BlendimalStateFly>() );
		states.Add( PossibleStates.Explode, gameObject.GetComponent<BlendimalStateExplode>() );
		states.Add( PossibleStates.Spawn, 	gameObject.GetComponent<BlendimalStateSpawn>() );
		
		runningState = PossibleStates.Walk;
		
		sharedProperties = this.GetComponent<BlendimalSharedProperties>();
		cameraControl	 = Camera.mainCamera.GetComponent<CameraControl>();
        environmentSound 			= GameObject.Find(ENVIRONMENTSOUNDMANAGERNAME).GetComponent<EnvironmentSoundManager>();
        audioListener 	 = GameObject.FindGameObjectWithTag(BLENDEREXITTAG).GetComponentInChildren<AudioListenerScript>();
		
		audioListener.setTransform( transform );

		// Abilities already under the blendimal are collected here; later ones arrive through
		// addAbility.
		Ability[] availableAbilities = GetComponentsInChildren<Ability>();
		abilities.AddRange( availableAbilities );
		
		cameraControl.setBlendimalTransform( this.transform );
		Camera.main.GetComponent<UserInterface>().setBlendimal( this );
		Camera.main.GetComponent<UserInterface>().resetBtnTextures();
		
		SubscribableTrigger noseTrigger = transform.FindChild( NOSENAME ).GetComponent<SubscribableTrigger>();
		noseTrigger.SubscribeToEntry( OnNoseCollision );
		
		
		toe = transform.FindChild( TOENAME ).GetComponent<SubscribableTrigger>();
		toe.SubscribeToEntry( OnToeCollision );
		
		LoserTaunt.Instance.blendimalAlive = true;
	}
	
	public bool Grounded {
		get {
			// Reports the toe trigger's Crowded flag. Fall, Spawn and Walk poll it every physics
			// step.
			return toe.Crowded;
		}
	}

	private void Update() {
		states[runningState].OnUpdate();
	}

	private void FixedUpdate() {

		// Once Winning is running, no further switch is attempted.
		if ( runningState != NextState 
		  && runningState != PossibleStates.Winning )
		{
			Debug.Log( "Trying to switch from " + runningState + " to " + NextState ); 
			
			bool validTransition = true;
			
			// Two abilities cannot replace each other directly; Charge to Jump and Fall to Fly are
			// allowed anyway.
			if ( states[runningState].IsAbility && states[NextState].IsAbility )
				validTransition = false;
			
			if ( runningState == PossibleStates.Charge && NextState == PossibleStates.Jump ) 
				validTransition = true; // Charge break prevention
			
			else if ( runningState == PossibleStates.Fall && NextState == PossibleStates.Fly )
				validTransition = true;
			
			
			// Don't go to another state while falling
			if ( runningState == PossibleStates.Fall )
			{
				if ( NextState == PossibleStates.Wait	// Means we cannot wait
				  || NextState == PossibleStates.Jump
				  || NextState == PossibleStates.Charge )
					validTransition = false;
			}
			
			
			// Spawn may only lead into Walk.
			if ( runningState == PossibleStates.Spawn && NextState != PossibleStates.Walk ) //spawning to anything but walk
				validTransition = false;			
			
			// A rejected request stays in NextState and is checked again every step until some
			// state overwrites it. For example, Jump asked during Fall waits until Fall writes
			// Walk on landing.
			if ( validTransition ) 
			{
				Debug.Log ( "SWITCHED FROM " + runningState + " to " + NextState );
				
				states[runningState].ExitState();
				runningState = NextState;
				// Exit runs before runningState changes and Enter after, so each state sees only
				// its own hooks.
				states[runningState].EnterState();
			}
		}
		states[runningState].OnFixedUpdate();
	}
	

	public void addAbility( Ability ability )
	{
		abilities.Add( ability );
	}
	
	
	public List<Ability> GetAbilities()
	{
		return abilities;
	}
		
		
	public PossibleStates CurrentState { get { return runningState; } }
	
	public PossibleStates DefaultState
	{
		get { return PossibleStates.Walk; }
	}
	
	public void OnNoseCollision(Collider c) {
		
		// The blendimal turns on any nose hit except while waiting; the state then gets its own
		// callback.
		if ( CurrentState != PossibleStates.Wait) { // Turn at any time but wait
			Turn();
		}
		states[runningState].OnNoseCollision(c);
	}
	
	public void OnToeCollision(Collider c ) {

		states[runningState].OnToeCollision( c );
	}
	
	public void OnCollisionStay( Collision c )
	{
		states[runningState].OnBlendimalCollisionStay( c );
	}
	
	public void OnCollisionEnter( Collision c )
	{
		states[runningState].OnBlendimalCollisionEnter( c );
	}
	
	public void OnTriggerEnter( Collider c )
	{
		states[runningState].OnBlendimalTriggerEnter( c );
	}
	
	public void OnTriggerStay( Collider c )
	{
		states[runningState].OnBlendimalTriggerStay( c );
	}
	
	public void OnTriggerExit( Collider c )
	{
		states[runningState].OnBlendimalTriggerExit( c );
	}
	
	
	public void Turn()
	{
		// Negating scale.x mirrors the model, and negating forward reverses the movement
		// direction.
		Vector3 scaleVector 	= gameObject.transform.localScale;
		scaleVector.x 			= scaleVector.x * -1;
		gameObject.transform.localScale = scaleVector;

		transform.forward 		= -transform.forward;

		Renderer[] parts = gameObject.GetComponentsInChildren<Renderer>();
		List<Renderer> legs1 = new List<Renderer>();
		List<Renderer> legs2 = new List<Renderer>();
		
		// Leg renderers are split into those named FRONT and the rest.
		foreach ( Renderer part in parts )
		{
			if ( part.gameObject.name.Contains( "LEG" ) ) 
			{
				if ( part.gameObject.name.Contains( "FRONT" ) )
					legs1.Add( part );
				else
					legs2.Add( part );
			}
		}
		
		// When a group has more than two legs, every enabled flag is flipped, so the shown and
		// hidden legs swap places.
		if ( legs1.Count > 2 )
		foreach ( Renderer leg in legs1 )
		{
			leg.enabled = !leg.enabled;
		}
		
		if ( legs2.Count > 2 )
		foreach ( Renderer leg in legs2 )
		{
			leg.enabled = !leg.enabled;
		}
	}
	
	private void OnDestroy()
	{
		// Each object is tested before use, so teardown still runs when the camera, sound manager,
		// blender or taunt object is gone.
		if ( cameraControl )
			cameraControl.activateFreehand();
		
		if ( environmentSound )
		{
            GameObject blenderObject = GameObject.Find("Blender");
            if ( blenderObject )
                blenderObject.GetComponent<Blender> ().getGlobalMusicManager ().stopGamePlayMusic ();		
            environmentSound.playDeath();
		}

		UserInterface ui = Camera.mainCamera ? Camera.mainCamera.GetComponent<UserInterface>() : null;
		if ( ui )
		{
			ui.clearAbilityGui();
		}
		
		if ( LoserTaunt.Instance )
			LoserTaunt.Instance.blendimalAlive = false;
	}
}

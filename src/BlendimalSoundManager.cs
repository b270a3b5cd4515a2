using UnityEngine;

/// <summary>
/// Blendimal sound manager so that we just use one component for logic and another for the audio files and plays.
/// </summary>
public class BlendimalSoundManager : SoundManagerClass {

	public AudioClip blendimalSpawn;
	public AudioClip[] bunny;
	public AudioClip[] rhino;
	public AudioClip[] mole;

	private AudioSource blendimalEffect;
	private AudioSource moleSource;
	
	void awake () {
	
	}
	
	// Use this for initialization
	void Start () {

		// These sources exist only after Start, so the play and stop methods must not run before
		// it.
		blendimalEffect = gameObject.AddComponent<AudioSource>();
		moleSource = gameObject.AddComponent<AudioSource>();
		// So we can only have one mole noise at a time
		moleSource.loop = true;
		PlayMultiSound(blendimalSpawn);
	}
	
	/// <summary>
	/// Plays a random sound from the bunny list.
	/// </summary>
	public void playBunnyAction(){
		PlayMultiRandomSound(bunny);
	}
	
	/// <summary>
	/// Plays or stops the mole noise.
	/// </summary>
	public void toggleMole(){
		// The mole source loops, so its sound continues until this toggles it off.
		if (moleSource.isPlaying) {
			moleSource.Stop ();
		}else{
			PlayRandomSound(mole, moleSource);
		}
	}
	
	/// <summary>
	/// Plays a random sound from the rhino list. Used while the blendimal is travelling in the air.
	/// </summary>
	public void playRhinoAction(){
		// This plays on blendimalEffect so stopRhinoAction can cut it. Bunny sounds are not given
		// this source.
		PlayMultiRandomSound(rhino, blendimalEffect);
	}
	
	/// <summary>
	/// Stops the rhino sound from playing.
	/// </summary>
	public void stopRhinoAction(){
		blendimalEffect.Stop ();
	}
}

/*
 * Plays environment and interface sound effects for the blender, base animals, doors, buttons and
 * ability actions through the SoundManagerClass helpers. Most methods layer a clip with
 * PlayOneShot on the component's default audio source, so rapid calls overlap. Blow-in, blow-out
 * and cow warning each use their own source created in Start and are skipped while that source is
 * still playing, which also lets the cow warning be stopped alone. toggleBlenderScreen is the only
 * method that keeps its own flag between calls.
 */
using UnityEngine;

/* 
 * Managing all environment sounds happning inside of the game. 
 * Environment can be anything from sounds for blender to decorations.
 * Use this class when calling environment sounds.
 */

public class EnvironmentSoundManager : SoundManagerClass {


	//Sounds for blender
    public AudioClip blending;
	public AudioClip[] clickBaseAnimal;
	public AudioClip[] dropAnimalDownInBlender;
	public AudioClip blenderReady;
	public AudioClip switchToBlender;
	public AudioClip switchToGameplay;
    public AudioClip switchGameToHelp;
    public AudioClip switchHelpToGame;

	//Sounds for base animals
	public AudioClip[]  BunnyBase;
	public AudioClip[]  RhinoBase;
    public AudioClip[]  MoleBase;
    public AudioClip[]  CowBase;
    public AudioClip[]  BlowFishBase;

    // sounds for Blowfish
    public AudioClip[]  blowIn;
    public AudioClip[]  blowOut;
    // sounds for cow
    public AudioClip[]  cowWarning;
    public AudioClip[]  cowFart;
    public AudioClip[]  cowExplode;
    public AudioClip[]  cowExplodeHit;

    // sounds for Blendimal death
    public AudioClip[]  blendimalDeath;
    public AudioClip[]  rhinoHit;
	public AudioClip[]  rhinoHitMetal;
	public AudioClip deniedClick;
	public AudioClip[] buttonOn;
	public AudioClip[] buttonOff;

    // sounds for Door
    public AudioClip[] doorOpen;
    public AudioClip[] doorClose;

    //General sounds
    public AudioClip chairLaunch;
    public AudioClip menuHighlight;
    public AudioClip menuBack;

    //Sound sources
    private AudioSource cowSource;
    private AudioSource moleSource;	
	private AudioSource blowInSource;
	private AudioSource blowOutSource;
	private AudioSource environmentEffect;		//Source for animatable/non loop audio
	private AudioSource environmentEffectLoop;	//Source for loop audio

    //Private variables
	private bool blenderMenuShown = false;

    //Variables
    private float defaultMinAudioDistance = 10;
    private float defaultMaxAudioDistance = 24;

	// Use this for initialization
	void Start () {
		// Sources are added at Start, so methods using blowInSource, blowOutSource or cowSource
		// need Start to have run first; the loop flags decide whether a clip repeats until
		// stopped.
		blowInSource = gameObject.AddComponent<AudioSource>();
		blowInSource.loop = false;
		blowOutSource = gameObject.AddComponent<AudioSource>();
		blowOutSource.loop = false;
		cowSource = gameObject.AddComponent<AudioSource>();
		cowSource.loop = false;
		moleSource = gameObject.AddComponent<AudioSource>();
		moleSource.loop = true;
		environmentEffect = gameObject.AddComponent<AudioSource>();
		environmentEffect.loop = false;
		environmentEffectLoop = gameObject.AddComponent<AudioSource>();
		environmentEffectLoop.loop = true;
	}

    //Method to call for RocketChair
    public void playRocketChairLaunchEffect()
    {
        PlayMultiSound(chairLaunch);
    }

    //Blender methods
    public void playDropInBlenderEffect()
	{
        // Random.Range with an int upper bound excludes it, so any index from 0 to Length-1 can be
        // picked; a null or empty array logs an error and plays nothing.
        PlayMultiRandomSound(dropAnimalDownInBlender);
	}
	
	public void playBlenderReadyEffect(){
        PlayMultiSound(blenderReady);
	}

    public void playBlendingEffect()
    {
        PlayMultiSound(blending);
    }

    public void toggleBlenderScreen()
	{
		// blenderMenuShown starts false, so the first call plays the switch-to-blender sound; a
		// call that doesn't match a real screen change swaps the two sounds from then on.
		if(blenderMenuShown)
		{
            PlayMultiSound(switchToGameplay);
			blenderMenuShown = false;
		}
		else
		{
            PlayMultiSound(switchToBlender);
			blenderMenuShown = true;
		}
	}

	public void playRhinoHit(bool isMetal){
		if(isMetal)
		{
            PlayMultiRandomSound(rhinoHitMetal);
		}
		else
		{
            PlayMultiRandomSound(rhinoHit);
        }
	}

    public void playButtonOn()
	{
        PlayMultiRandomSound(buttonOn);
	}
	
	public void playButtonOff()
	{
        PlayMultiRandomSound(buttonOff);
	}

	public void playDeath()
	{
        PlayMultiRandomSound(blendimalDeath);
	}

    public void playDeniedClick()
	{
        // PlaySound sets the clip on the default source and restarts it instead of layering a
        // one-shot; a null clip logs an error yet still goes ahead.
        PlaySound(deniedClick);

	}

    public void playClickOnAnimal()
    {
        PlayMultiRandomSound(clickBaseAnimal);
    }

    //Methods to call
    internal void playRhinoBase()
    {
        PlayMultiRandomSound(RhinoBase);
    }

    internal void playMoleBase()
    {
        PlayMultiRandomSound(MoleBase);
    }

    internal void playCowBase()
    {
        PlayMultiRandomSound(CowBase);
    }

    internal void playBlowFishBase()
    {
        PlayMultiRandomSound(BlowFishBase);
    }

    internal void playBunnyBase()
    {
        PlayMultiRandomSound(BunnyBase);
    }

    internal void playBlowIn()
    {
        // Unlike the one-shot calls, this returns without playing while blowInSource is busy, and
        // it resets that source's pitch to 1.
        PlayRandomSound(blowIn, blowInSource);
    }

    internal void playBlowOut()
    {
        PlayRandomSound(blowOut, blowOutSource);
    }

    internal void playCowAction()
    {
        // The warning plays on cowSource alone, so stopCowAction can cut it without stopping other
        // effects.
        PlayRandomSound(cowWarning, cowSource);
    }

    internal void stopCowAction()
    {
    	cowSource.Stop();
    }

    internal void playCowExplodeHit()
    {
        PlayMultiRandomSound(cowExplodeHit);
    }
    
    internal void playCowExplode()
    {
        // The explosion and its hit sound are separate one-shots, so calling both layers them.
        PlayMultiRandomSound(cowExplode);
    }

    internal void playHelpIn()
    {
    	PlayMultiSound(switchGameToHelp);
    }

    internal void playHelpOut()
    {
    	PlayMultiSound(switchHelpToGame);
    }

    internal void playMenuHighlight()
    {
        PlayMultiSound(menuHighlight);
    }

    internal void playDoorOpen()
    {
        PlayMultiRandomSound(doorOpen);
    }

    internal void playDoorClose()
    {
        PlayMultiRandomSound(doorClose);
    }

    internal void playCowFart()
    {
        PlayMultiRandomSound(cowFart);
    }
}

using UnityEngine;

/*
 * Class that handle all music that is played by the game. 
 * It is always there and exists through the scenes.
 * Note that it fades between sounds when called upon.
 */ 
public class GlobalMusicSoundManager : SoundManagerClass {
	
	//Defines sounds and music levels
	//Music used in the game levels
	private const float defaultFadeSpeed = .5f;
	private const float defaultMusicVolume = .7f;
	private const float defaultVolumeToFade = .4f;
	public AudioClip blendimalsTheme;
    public AudioClip blendimalsThemeV2;
	public AudioClip blenderMusic;
    public AudioClip[] gameplayMusic;
    public AudioClip winLevelJingle;
    public AudioClip winLevelScreen;
    public AudioClip winGameScreen;
    public AudioClip winAmbience;
    public AudioClip credits;

    //Music used in the game
    public AudioClip gameAmbience;

	//Private variables
	private float fadeSpeed;
    private float musicVolume;
    private float volumeToFade;
    private bool crossFading;

    private AudioSource musicSource1;
	private AudioSource musicSource2;
    private AudioSource ambienceSource;

    private bool GameplayMusicOn;
    private bool muteAllMusicSources;
                   
    private CurrentMusicSource currentMusicSource;

	//Enum for the global music soundmanager
	private enum CurrentMusicSource
	{
		Source1, Source2
	}
 
	void Awake()
    {
        // Find returns null rather than throwing when nothing matches, so the later branch is
        // chosen by the null test, not by the catch.
        GameObject soundManagerGameobject = null;
        try
        {
            soundManagerGameobject = GameObject.Find("SoundManager");
        }
        catch (System.Exception)
        {
        }

        // If SoundManager already exists, then this SoundManagerStart is duplicate and this one should be destroyed
        if (soundManagerGameobject)
        {
            try
            {
                Destroy(GameObject.Find("SoundManagerStart"));

            }
            catch
            {
            }

            
        }
        // SoundManagerStart is the original. SoundManager does not exist and SoundManagerStart is renamed to SoundManager
        else
        {
            try
            {
                soundManagerGameobject = GameObject.Find("SoundManagerStart");
                soundManagerGameobject.name = "SoundManager";
            }

            catch (System.Exception)
            {
            }
        }
        // Keeps this component alive across scene loads so music carries on between scenes.
        DontDestroyOnLoad(this);
		//Source for music levels
		musicSource1 = gameObject.AddComponent<AudioSource>();
		musicSource2 = gameObject.AddComponent<AudioSource>();
        //Source for ambience levels
        ambienceSource = gameObject.AddComponent<AudioSource>();

        //Using loop, starting with 0 volume which will be faded up
        musicSource1.loop = true;
        // Source1 starts audible with the theme and Source2 starts silent; cross-fades always fade
        // the current source in and the other out, so one of the two is normally at zero.
        musicSource1.volume = defaultMusicVolume;
        musicSource2.loop = true;
        musicSource2.volume = 0f;

        ambienceSource.loop = true;
		ambienceSource.volume = 1f;

		//Plays the first music in the game
        PlaySound(blendimalsTheme, musicSource1);
		//Sets the source to 1 as default
		currentMusicSource = CurrentMusicSource.Source1;
		
		crossFading = false;
		
	}

	void Start(){
		
		musicVolume = defaultMusicVolume;
		volumeToFade = defaultVolumeToFade;
		fadeSpeed = defaultFadeSpeed;
	} 
	
	void Update()
	{

        // Muting has priority over cross-fading; once both sources reach zero the flag clears, and
        // the fade-out keeps their clips loaded, so toggleGamePlayMusic can resume them.
        if(muteAllMusicSources)
        {
            FadeOut(musicSource1);
            FadeOut(musicSource2);

            if (musicSource1.volume == 0 && musicSource2.volume == 0)
                muteAllMusicSources = false;
        }
		//Method used to cross fade between sounds, will check every frame while fading
		//until target volume is reached
		else if(crossFading)
		{
			// The source just made current is faded in while the previous one fades out;
			// crossFading stays set until the incoming source reaches musicVolume.
			if(FadeOutFadeIn(notCurrentSource(), currentSource(), musicVolume, volumeToFade, fadeSpeed)){
				crossFading = false;
			}
		}
	}

    void LateUpdate()
    {
        //Checks if Gameplaymusic is on, if it is it will continue a new playlist when fade out is done
        if (GameplayMusicOn)
        {
            // During gameplay the song must end naturally so a new random track can follow; other
            // modes loop the current clip.
            currentSource().loop = false;
			//if source is done 
			if(!currentSource().isPlaying && currentSource().volume != 0)
			{
				continueNewGamePlayMusic();
			}
        }
        else
            currentSource().loop = true;
    }

	//Called in blender when game is loaded
	public void initiateLevelMusic()
	{
		//Plays ambience
		PlaySound(gameAmbience, ambienceSource);
		
		//Cross fading off
		crossFading = false;
        
		//Gameplaymusic stopping
		GameplayMusicOn = false;

        // Starts fading both music sources to zero in Update instead of stopping them at once.
        muteAllMusicSources = true;

	}
	
	//Starts a new song on the playlist on current source
	public void continueNewGamePlayMusic()
	{
        // If the current source is still playing this returns without changing the clip, but the
        // volume is still set.
        PlayRandomSound(gameplayMusic, currentSource());
        currentSource().volume = musicVolume;
    }

    //Called from inside the game to toggle music
    public void toggleGamePlayMusic()
    {
        // Ignored while muting is still in progress, so a toggle cannot restart a source mid
        // fade-out.
        if (!muteAllMusicSources)
        {
            if (currentSource().isPlaying)
            {
                currentSource().Pause();
                GameplayMusicOn = false;
            }
            else
            {
                currentSource().Play();
                GameplayMusicOn = true;
            }
        }
    }

    public void toggleGameAmbience()
    {
        if (ambienceSource.isPlaying)
            ambienceSource.Pause();
        else
            ambienceSource.Play();
    }

	//Starts the levelhub music
	public void startLevelHubMusic()
	{
		startLevelHubMusic(defaultMusicVolume, defaultVolumeToFade, defaultFadeSpeed);
	}
	
	//Starts the levelhub music with variables
	public void startLevelHubMusic(float volume, float volumeToFade, float fadeSpeed)
	{
	 	if(blendimalsThemeV2)
		{
			Debug.LogError("It appears that a second theme has been added, consider deleting this if-sentence :-)");
		//Fade speed
		this.fadeSpeed = fadeSpeed;
		//Variables
		musicVolume = volume;
		this.volumeToFade = volumeToFade;
		//Music
        PlaySound(blendimalsThemeV2, changeSource(), true);


            crossFading = true;
		
		//Gameplaymusic stopping
		GameplayMusicOn = false;
		}
	}
	
	
	//Starts gameplay music
	public void startGamePlayMusic()
	{
		startGamePlayMusic(defaultMusicVolume, defaultVolumeToFade, defaultFadeSpeed);
	}
	
	//Starts gameplay music
	public void startGamePlayMusic(float volume, float volumeToFade, float fadeSpeed)
	{
		//Fade speed
		this.fadeSpeed = fadeSpeed;
		//Variables
		musicVolume = volume;
		this.volumeToFade = volumeToFade;
		
		//Music
        PlayRandomSound(gameplayMusic, changeSource(), true);

        crossFading = true;
        
        //Gameplaymusic is ON!
        GameplayMusicOn = true;
	}

    //Jingle at the end of level
    internal void startWinJingle(float fadeSpeed)
    {
        startWinJingle(defaultMusicVolume, defaultVolumeToFade, fadeSpeed);
    }

    //jingle for settingpage
    internal void startWinJingle(float volumeToFade, float fadeSpeed)
    {
        startWinJingle(defaultMusicVolume, volumeToFade, fadeSpeed);
    }

    //Jingle at the end of level with params, targetvol refare to ingame volume
    internal void startWinJingle(float targetVol, float volumeToFade, float fadeSpeed)
    {
        musicVolume =targetVol;
		this.volumeToFade = volumeToFade;
		this.fadeSpeed = fadeSpeed;

        // Played as a one-shot, so the swapped-in source keeps any clip it had; its volume is set
        // to zero and raised by the cross-fade.
        PlayMultiSound(winLevelJingle, changeSource(), true);

        crossFading = true;
        GameplayMusicOn = false;
    }

    //Start reward screen
    public void startRewardScreen()
    {
        startRewardScreen(defaultMusicVolume, defaultVolumeToFade, defaultFadeSpeed);
    }

    //Start reward screen with fade speeed
    public void startRewardScreen(float fadeSpeed)
    {
        startRewardScreen(defaultMusicVolume, defaultVolumeToFade, fadeSpeed);
    }

    //Start reward screen with all params
    public void startRewardScreen(float targetVol, float volumeToFade, float fadeSpeed)
    {
        this.fadeSpeed = fadeSpeed;
		musicVolume =targetVol;
		this.volumeToFade = volumeToFade;

        PlaySound(winAmbience, ambienceSource);
        
        PlayMultiSound(winLevelScreen, changeSource(), true);
       
        crossFading = true;
        GameplayMusicOn = false;


    }

    //The two help functions, basically plays one and starts pausing the other.
    //Changes sources accordingly.

    private AudioSource currentSource()
    {
        if (currentMusicSource == CurrentMusicSource.Source1)
            return musicSource1;
        else
            return musicSource2;
    }
    private AudioSource notCurrentSource()
    {
        if (currentMusicSource == CurrentMusicSource.Source1)
            return musicSource2;
        else
            return musicSource1;
    }

    /// <summary>
    /// Flips which source counts as current and returns the new one; calling it twice without
    /// fading leaves the original source current again.
    /// </summary>
    private AudioSource changeSource()
    {
        if (currentMusicSource == CurrentMusicSource.Source1)
        {
            currentMusicSource = CurrentMusicSource.Source2;
            return musicSource2;
        }
        else
        {
            currentMusicSource = CurrentMusicSource.Source1;
            return musicSource1;
        }
    }

    //Dynamic fading methods with return values for easier debugging, started at
    //target volume as played with the audio played in the update while calling the method
    //as soon as it is commanded.

    public bool FadeIn(AudioSource audio, float targetvol)
	{
		
			// Rises at defaultFadeSpeed per second: at 0.5 per second, going from 0 to 0.7 takes
			// 1.4 seconds.
			audio.volume = audio.volume + defaultFadeSpeed * Time.deltaTime;
			
			if(audio.volume >= targetvol)
			{
				audio.volume = targetvol;
				return true;
			}
			
		return false;
	}

	
	public bool FadeOut(AudioSource audio){
		
			audio.volume = audio.volume - fadeSpeed * Time.deltaTime;
			if (audio.volume <= 0)
			{
				audio.volume = 0;
				return true;
			}
			
		return false;
	}

    public bool FadeOut(AudioSource audio, float fadeSpeed)
    {

        audio.volume = audio.volume - fadeSpeed * Time.deltaTime;
        if (audio.volume <= 0)
        {
            audio.volume = 0;
            return true;
        }

        return false;
    }
	
	
    public bool FadeOutFadeIn(AudioSource outAudio, AudioSource inAudio, float targetVol, float volumeToFade)
    {
        return FadeOutFadeIn(outAudio, inAudio, targetVol, volumeToFade, defaultFadeSpeed);
    }
    /// <summary>
    /// The incoming source only starts rising once the outgoing one drops to volumeToFade. With
    /// speed 0.5, 0.7 down to 0.4 takes 0.6 seconds, then both change together, and the incoming
    /// source reaches 0.7 after another 1.4 seconds.
    /// </summary>
    public bool FadeOutFadeIn(AudioSource outAudio, AudioSource inAudio, float targetVol, float volumeToFade, float fadeSpeed)
    {
        outAudio.volume = outAudio.volume - fadeSpeed * Time.deltaTime;


        if ((outAudio.volume <= volumeToFade))
        {
            inAudio.volume = inAudio.volume + fadeSpeed * Time.deltaTime;
        }
        // The outgoing source is stopped at zero, so it can be reused for the next clip.
        if (outAudio.volume <= 0)
        {
            outAudio.volume = 0;
            outAudio.Stop();
        }
        // Completion is based only on the incoming source; the outgoing one may still be audible
        // if targetVol is reached first.
        if (inAudio.volume >= targetVol)
        {
            inAudio.volume = targetVol;
            return true;
        }

        return false;
    }

    internal void stopGamePlayMusic()
    {
        currentSource().Stop();
        GameplayMusicOn = false;
    }
}

/*
 * Level goal that shows the running time with the medal still reachable. It reacts to the first
 * active blendimal entering its trigger by switching the UI and camera to the win state, playing
 * music and starting win. That coroutine saves progress and the medal, mounts the blendimal on the
 * rocket chair, plays the launch animation and flames, flings the blendimal off and loads
 * RewardScreen. Start needs the scene name to carry the level number and finds several scene
 * objects by name.
 */
using UnityEngine;
using System.Collections;

public class Goal : MonoBehaviour {
    
    private const float CHAIRLAUNCHVELOCITY_X = 60f;
    private const float CHAIRLAUNCHVELOCITY_Y = 35f;
    private const string CHAIRIDLEANIMATION = "Idle";
    private const string CHAIRLAUNCHANIMATION = "Launch";
    private const string BLENDIMALCHAIRANIMATION = "Launch";
	private const string CHAIRNAME = "RAMP_UPDATER";
	private const string CHAIRMOUNTPOINTNAME = "RAMP_ANIMATION_RIG_IMPORT:CHAIR_CONTROL_CURVE";
    private const string BLENDIMALANIMATIONOBJECTNAME = "Model";
    
    /// <summary>
    /// This is the blendimal's seat position in the local space of the chair mount point.
    /// </summary>
    private static Vector3 BLENDIMALCHAIROFFSET = new Vector3(0, -2, -2);

    /// <summary>
    /// Times are in seconds, and a medal needs a time strictly below its threshold, checked gold
    /// first. With Gold 30, Silver 45 and Bronze 60, a time of 50 earns bronze.
    /// </summary>
    public float BronzeMedalTime = 0;
    public float SilverMedalTime = 0;
    public float GoldMedalTime = 0;
    
    public Texture goldTexture;
    public Texture silverTexture;
    public Texture bronzeTexture;

    private GlobalMusicSoundManager globalMusic;
    private EnvironmentSoundManager enviroSound;
	
    private bool isTriggered = false;

    private int Level = 1;
    private float startTime;
    private bool won = false;
    private float completionTime;

    private Transform mountPoint;
    private Animation chairAnim;
    private ParticleEmitter flameEmitter;

    void Start ()
    {
        string level = Application.loadedLevelName;
        // The scene name must be "Level" plus decimal digits: "Level3" gives 3, and any other name
        // makes ToInt32 throw a FormatException.
        level = level.Replace("Level", string.Empty);
        Level = System.Convert.ToInt32(level, 10);

        // The time since level load at Start is the zero point of the run.
        startTime = Time.timeSinceLevelLoad;
        globalMusic = GameObject.Find("Blender").GetComponent<Blender>().getGlobalMusicManager();

        if (!globalMusic)
        {
            Debug.LogError("could not find global music: Goal.cs");
        }
        
        flameEmitter = GetComponentInChildren<ParticleEmitter>();
        mountPoint = GameObject.Find(CHAIRMOUNTPOINTNAME).transform;
        chairAnim = transform.FindChild(CHAIRNAME).animation;
        
        chairAnim.Play(CHAIRIDLEANIMATION);
        enviroSound = GameObject.Find("EnvironmentSoundManager").GetComponent<EnvironmentSoundManager>();
        
        // The flame x velocity is scaled by the goal's x scale, so a goal mirrored with scale -1
        // fires its flames the other way.
        Vector3 temp = flameEmitter.localVelocity;
        temp.x = transform.localScale.x * temp.x;
        flameEmitter.localVelocity = temp;
    }
    
    void OnTriggerEnter(Collider c)
    {
        // isTriggered lets the win happen once, and Inactive blendimals are ignored. The check
        // assumes every collider tagged Blendimal carries a BlendimalStateMachine.
        if (!isTriggered && c.gameObject.tag == "Blendimal" && c.GetComponent<BlendimalStateMachine>().CurrentState != BlendimalStateMachine.PossibleStates.Inactive)
        {
             
            Camera.main.GetComponent<UserInterface>().setWinState();
            Camera.main.GetComponent<CameraControl>().setWinState(transform);
            StartCoroutine(win(c.gameObject.GetComponent<BlendimalStateMachine>()));
            globalMusic.startWinJingle(1f, 1.5f);
            globalMusic.toggleGameAmbience();

            isTriggered = true;
        }
    }

    void OnGUI() {
        // After a win, the frozen completionTime is shown instead of the running clock.
        float timer = won ? completionTime : Time.timeSinceLevelLoad - startTime;
        NumberDisplayer.Instance().DisplayTimeInGameRight(timer, new Vector2(Screen.width - 40 - 0.5f * goldTexture.width, 18));
        // Only the best medal still beaten is drawn, and above the bronze time no icon appears.
        // All rects are sized from goldTexture, so every icon shares one spot.
        if (timer < GoldMedalTime)
        {
			GUI.DrawTexture( new Rect( Screen.width - 40 - 0.5f*goldTexture.width, 10, 0.7f*goldTexture.width, 0.7f*goldTexture.height), goldTexture );
        }
        else if (timer < SilverMedalTime)
        {
			GUI.DrawTexture( new Rect( Screen.width - 40 - 0.5f*goldTexture.width, 10, 0.7f*goldTexture.width, 0.7f*goldTexture.height), silverTexture );
        }
		else if (timer < BronzeMedalTime)
        {
			GUI.DrawTexture( new Rect( Screen.width - 40 - 0.5f*goldTexture.width, 10, 0.7f*goldTexture.width, 0.7f*goldTexture.height), bronzeTexture );
        }
    }

    private void SaveStatistics()
    {
        won = true;
        completionTime = Time.timeSinceLevelLoad - startTime;

        // This unlocks the next level and records this level's time.
        Progress.Instance().UnlockLevel(Level + 1);
        Progress.Instance().SaveTime(Level, completionTime);
      
        // Display level completion stats
        GameObject statsObj = new GameObject("LevelCompletionStats");
        // The stats object survives the load of RewardScreen so that the reward screen can read
        // the time and medal.
        DontDestroyOnLoad(statsObj);
        LevelCompletedStats stats = statsObj.AddComponent<LevelCompletedStats>();
        stats.Time = completionTime;
      
        // Medals are numbered 3 for gold, 2 for silver and 1 for bronze. With no medal,
        // stats.Medal keeps its default of 0.
        if (completionTime < GoldMedalTime)
        {
            Progress.Instance().UnlockMedal(Level, 3);
            stats.Medal = 3;
        }
        else if (completionTime < SilverMedalTime)
        {
            Progress.Instance().UnlockMedal(Level, 2);
            stats.Medal = 2;
        }
        else if (completionTime < BronzeMedalTime)
        {
            Progress.Instance().UnlockMedal(Level, 1);
            stats.Medal = 1;
        }
    }
    
    private IEnumerator win (BlendimalStateMachine blendimal) {
        SaveStatistics();
        blendimal.gameObject.GetComponent<BlendimalSharedProperties>().enabled = false;
        DontDestroyOnLoad(blendimal.gameObject);
        
        // When the blendimal's x scale equals the goal's, Turn is called before mounting.
        if (blendimal.transform.localScale.x == transform.localScale.x) {
            Debug.Log("turning animal to fit chair");
            blendimal.Turn();
        }
        
        // Parenting to the mount point lets the blendimal ride the chair animation, and turning
        // off collisions and making it kinematic keeps physics from pulling it away.
        blendimal.transform.parent = mountPoint;
        blendimal.transform.localPosition = BLENDIMALCHAIROFFSET;
        blendimal.rigidbody.detectCollisions = false;
        blendimal.rigidbody.isKinematic = true;
        
        blendimal.NextState = BlendimalStateMachine.PossibleStates.Winning;
        
        enviroSound.playRocketChairLaunchEffect();
        
        // The timeline runs from the launch animation at 1.1 s, to the flames at 2.1 s, to the
        // release at 5.8 s with velocity (60 × scale.x, 35, 0), to the scene load at 8.8 s. A goal
        // with scale.x of -1 throws the blendimal at (-60,35,0).
        yield return new WaitForSeconds(1.1f);
        chairAnim[BLENDIMALCHAIRANIMATION].speed = 0.95f;
        chairAnim.Play(BLENDIMALCHAIRANIMATION);
        
        yield return new WaitForSeconds(1);
        flameEmitter.emit = true;

        yield return new WaitForSeconds(3.7f);
        blendimal.transform.parent = null;
        blendimal.rigidbody.isKinematic = false;
        blendimal.rigidbody.velocity = new Vector3(transform.localScale.x * CHAIRLAUNCHVELOCITY_X, CHAIRLAUNCHVELOCITY_Y, 0);
        
        yield return new WaitForSeconds(3);
        Application.LoadLevel("RewardScreen");
    }
}

/*
 * Runs the blending round. It spawns the shelf of prototype animals and drops falling copies into
 * the cup through CreateCopy, while counting landings reported by each BaseAnimal. When enough
 * have landed, it runs BlendingSequence, which feeds the cup animals into a vortex, waits for the
 * blend animation and builds one blendimal. The blendimal's body parts and deduplicated abilities
 * are taken at random from the blended animals. The blender slides between a shown and a hidden
 * position every frame, and ToggleShown, ReadyToBlend and the blending flag decide when a round
 * may start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Blender : MonoBehaviour {
    public const string BLADEANIMATIONNAME = "Rotation Loop";
    public const string LIDCLOSEANIMATIONNAME = "Close Lid";
    public const string LIDOPENANIMATIONNAME = "Open Lid";
    public const string BUTTONANIMATIONNAME = "Button Click";
    public const string HOSEANIMATIONNAME = "Rubber Hose";
    public const string FULLBLENDERANIMATION = "FULL BLEND";
    private const string BASEANIMALTAG = "BaseAnimal";
    private const string LOSERTAUNTNAME = "LoserTaunt";
    public const string SOUNDMANAGERNAME = "SoundManager";
    public const string BLENDEREXITTAG = "BlenderExit";
    public const string BLENDERMODELNAME = "Blender_Model";
    public const string BUTTONTRIGGERNAME = "ButtonTrigger";
    public static readonly string HEADNAME = "HEAD";
    public static readonly string BODYNAME = "BODY";
    public static readonly string LEFTEYENAME = "EYE_LEFT";
    public static readonly string RIGHTEYENAME = "EYE_RIGHT";
    public static readonly string FRONTLEFTLEGNAME = "LEG_FRONT_LEFT";
    public static readonly string FRONTRIGHTLEGNAME = "LEG_FRONT_RIGHT";
    public static readonly string BACKLEFTLEGNAME = "LEG_BACK_LEFT";
    public static readonly string BACKRIGHTLEGNAME = "LEG_BACK_RIGHT";
    public static readonly string LEFTEARNAME = "EAR_LEFT";
    public static readonly string RIGHTEARNAME = "EAR_RIGHT";
    public static readonly string TAILNAME = "TAIL";
    private const string BLENDERDISPLAYNAME = "BlenderDisplay";
    private const string BLENDERBACKGROUNDNAME = "BackgroundFade";
    private const string VICTIMSPAWNPOINTNAME = "VictimSpawnPoint";
    /// <summary>
    /// ~FreezePositionY sets every constraint flag except FreezePositionY, so dropped copies can
    /// only move vertically and cannot rotate.
    /// </summary>
    private const RigidbodyConstraints ONLYMOVEONY = ~RigidbodyConstraints.FreezePositionY;
    /// <summary>
    /// Local positions that Update eases toward depending on shown.
    /// </summary>
    private static Vector3 POSITIONWHENSHOWN = new Vector3(-8f, -4.5f, 70f);
    private static Vector3 POSITIONWHENHIDDEN = new Vector3(-8f, -50, 70f);
    private bool shown;
    public GameObject[] availableAnimalTypes;
    public Vector2[] availableAnimalPositions;
    public int[] availableAnimalCounts;
    private BaseAnimal[] animalPrototypes;
    public GameObject blenderVortex;
    protected BlenderVortex vortex;
    /// <summary>
    /// Copies created by CreateCopy and not yet blended; its Count caps new copies at BlenderSize.
    /// </summary>
    private List<BaseAnimal> animalsInCup;
    public float slideSpeed = 8f;
    public Color animalPrototypeGizmoColor = Color.yellow;
    public GameObject blendimalPrototype;
    public bool FastBlend;
    public Vector3 centerOfBlender = new Vector3(0f, 0f, 0f);
    internal bool Shown {
        get { return shown; }
    }
    public int BlenderSize = 2;
    /// <summary>
    /// Landings reported by BaseAnimal.OnCollisionEnter. It can lag behind animalsInCup while
    /// copies are still falling, and ReadyToBlend waits for it.
    /// </summary>
    internal int numberOfAnimalsInBlender;
    private bool blending;
    private Transform exit;
    private BackgroundFader blenderBackground;
    private BlenderDisplay display;
    private VictimSpawnPoint spawnPoint;
    private Collider buttonTrigger;
    private Animation blenderAnimations;
    /// <summary>
    /// Names of blended animals without the "(Clone)" suffix, used as substrings to pick body parts
    /// in pruneBodyParts.
    /// </summary>
    private List<string> baseAnimals;
    /// <summary>
    /// Ability clones made in CreateCopy, handed to the blendimal or destroyed in Blend.
    /// </summary>
    private List<Ability> abilities;
    private GlobalMusicSoundManager globalMusic;
    private EnvironmentSoundManager environmentSounds;

    private CameraControl cameraControl;
    private UserInterface ui;
    public GlobalMusicSoundManager getGlobalMusicManager() {
        return globalMusic;
    }

    /// <summary>
    /// Returns false once the cup already holds BlenderSize animals, or while blending, so the
    /// caller does not spend a use.
    /// </summary>
    public bool CreateCopy(BaseAnimal baseAnimal) {
        if (animalsInCup.Count < BlenderSize && !blending) {
            environmentSounds.playClickOnAnimal();
            // The copy is a clone of the clicked prototype. It is parented to the blender at
            // quarter scale, put into its falling state and given a Rigidbody so it drops onto the
            // stack.
            BaseAnimal ba = (BaseAnimal)Instantiate(baseAnimal, spawnPoint.transform.position, baseAnimal.transform.rotation);
            ba.transform.parent = transform;
            ba.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
            ba.StartFalling();
            Rigidbody grv = ba.gameObject.AddComponent<Rigidbody>();
            grv.constraints = ONLYMOVEONY;
            spawnPoint.POW();
            animalsInCup.Add(ba);
            // Each ability object is cloned now, because AddAnimal later destroys the copy's own
            // ability children before the blendimal is built.
            Ability[] abilities = ba.GetComponentsInChildren<Ability>();
            foreach (Ability a in abilities) {
                Ability toAdd = ((GameObject)Instantiate(a.gameObject)).GetComponent<Ability>();
                this.abilities.Add(toAdd);
            }
            return true;
        }
        return false;
    }
    private void Awake() {
        cameraControl = Camera.main.GetComponent<CameraControl>();
        ui = Camera.main.GetComponent<UserInterface>();

        //Attempt to find the soundmanager from the scene
        environmentSounds = transform.parent.GetComponentInChildren<EnvironmentSoundManager>();
        if ( !environmentSounds ) {
            Debug.LogError( "EnvironmentSoundManager is missing" );
        }
        // When the object is missing, Find returns null and the chained GetComponent throws. The
        // exception is swallowed so the fallback search below can run.
        try {
            globalMusic = GameObject.Find( SOUNDMANAGERNAME ).GetComponent<GlobalMusicSoundManager>();
            
        }
        catch ( Exception ) {
        }
        //if the soundmanager is missing then try finding the temporary backup soundmanager
        if ( !globalMusic ) {
            try {
                globalMusic = GameObject.Find( "SoundManagerTmp" ).GetComponent<GlobalMusicSoundManager>();
            }
            catch ( Exception ) {
                Debug.LogError( "SoundManager is missing" );
            }
        }
        else {
            //the backup soundmanager can be destroyed since the boss-level has a functioning soundmanager
            Destroy( GameObject.Find( "SoundManagerTmp" ) );
        }


    }

    private void Start() {
        // The three arrays are parallel, one entry per prototype index. A mismatch is only logged,
        // and the loop below still indexes all three by availableAnimalTypes.Length.
        if (availableAnimalCounts.Length != availableAnimalTypes.Length || availableAnimalPositions.Length != availableAnimalTypes.Length) {
            Debug.LogError("There must be a spawnpoint and a count for each animal prototype");
        }
        LoserTaunt.Instance.blenderSize = BlenderSize;
        GameObject go = GameObject.FindWithTag(BLENDEREXITTAG);
        // Without a tagged exit, a new empty object at the world origin serves as the spawn point
        // for blendimals.
        if (!go) {
            go = new GameObject();
            go.transform.position = Vector3.zero;
            Debug.LogWarning("Blender couldn't find BlenderExit scene object and is using origo instead.");
        }
        exit = go.transform;
        blenderAnimations = transform.FindChild(BLENDERMODELNAME).animation;
        buttonTrigger = transform.FindChild(BUTTONTRIGGERNAME).collider;
        // The blender snaps to the hidden position; Update only eases it once shown changes.
        transform.localPosition = POSITIONWHENHIDDEN;
        shown = false;
        baseAnimals = new List<string>();
        abilities = new List<Ability>();
        blending = false;
        display = transform.FindChild(BLENDERDISPLAYNAME).GetComponent<BlenderDisplay>();
        display.SetDisplay(0, BlenderSize);
        blenderBackground = GameObject.Find(BLENDERBACKGROUNDNAME).GetComponent<BackgroundFader>();
        spawnPoint = GameObject.Find(VICTIMSPAWNPOINTNAME).GetComponent<VictimSpawnPoint>();
        animalsInCup = new List<BaseAnimal>();
        // Uses the music manager found in Awake, which runs before Start.
        globalMusic.initiateLevelMusic();
        
        LoserTaunt.Instance.baseAnimalsLeft = 0;

        animalPrototypes = new BaseAnimal[availableAnimalTypes.Length];
        // A prototype is spawned only when its count is above zero, so slots with a zero count
        // stay null. Each prototype is offset by its Vector2 position (z = 0) and tilted by a
        // random angle between -7 and 7 degrees about X.
        for (int x = 0; x < availableAnimalTypes.Length; x++) {
            if (availableAnimalCounts[x] > 0) {
                GameObject prototyp = (GameObject)Instantiate(availableAnimalTypes[x],
                                                              transform.position +
                                                              new Vector3(availableAnimalPositions[x].x,
                                                                          availableAnimalPositions[x].y),
                                                              transform.rotation *
                                                              Quaternion.Euler(UnityEngine.Random.Range(-7f, 7f), 0, 0));
                prototyp.transform.parent = transform;
                animalPrototypes[x] = prototyp.GetComponent<BaseAnimal>();
                animalPrototypes[x].SetRemainingUses(availableAnimalCounts[x]);
                animalPrototypes[x].StartWaiting();
                // Holds the total uses across all prototypes. For example, counts {3, 0, 2} give
                // 5, and each finished blend subtracts BlenderSize.
                LoserTaunt.Instance.baseAnimalsLeft += availableAnimalCounts[x];
            }
        }
        blenderAnimations.Play(LIDCLOSEANIMATIONNAME);
    }

    public bool AddAnimal(BaseAnimal victim) {
        // Extra animals are rejected once BlenderSize names are recorded; BlendingSequence ignores
        // this result.
        if (baseAnimals.Count >= BlenderSize) {
            return false;
        }
        // Instantiate appends "(Clone)" to names. Stripping it leaves the plain animal name that
        // pruneBodyPart searches for in part names.
        string victimName = victim.gameObject.name.Replace("(Clone)", string.Empty);
        baseAnimals.Add(victimName);
        //create blender vortex if not already created
        if (!vortex) {
            GameObject vortexGo = (GameObject)Instantiate(blenderVortex, transform.position + centerOfBlender,
                                                          Quaternion.identity);
            vortex = vortexGo.GetComponent<BlenderVortex>();
            vortex.transform.parent = transform;
        }
        //pop the animals parts into the vortex,
        GameObject toBlend = victim.gameObject;
        toBlend.name = "Animal in Pieces";
        toBlend.GetComponent<Rigidbody>().useGravity = false;
        Ability[] abilities = toBlend.GetComponentsInChildren<Ability>();
        //These abilities are just for pining, thus must not stay in.
        for (int n = 0; n < abilities.Length; n++) {
            Destroy(abilities[n].gameObject);
        }
        vortex.AddAnimal(toBlend);

        return true;
    }

    private void Update() {
        // Lerp moves a fraction of the remaining distance each frame, giving an ease-out. At 60
        // fps with slideSpeed 8, about 0.13 of the gap is covered per frame.
        Vector3 targetPos = shown ? POSITIONWHENSHOWN : POSITIONWHENHIDDEN;
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, slideSpeed*Time.deltaTime);
    }

    public bool ReadyToBlend {
        // Requires the blender to be shown, not already blending, and to have at least BlenderSize
        // landings counted.
        get { return !blending && numberOfAnimalsInBlender >= BlenderSize && shown; }
    }

    public void ToggleShown() {
        if (!blending) {
            // Opening the blender removes the first object tagged "Blendimal" so a new one can be
            // built. Toggling is ignored while blending.
            if (!shown) {
                GameObject go = GameObject.FindWithTag("Blendimal");
                if (go != null) {
                    go.gameObject.GetComponent<BlendimalSharedProperties>().Kill();
                }
            }
            shown = !shown;
            blenderBackground.Visible = shown;
            environmentSounds.toggleBlenderScreen();

        } 
    }

    public IEnumerator BlendingSequence() {
        blending = true;
        // Hands every cup animal to the vortex, recording its name for body-part selection, then
        // empties the cup so CreateCopy accepts new drops next round.
        foreach (BaseAnimal b in animalsInCup) {
            AddAnimal(b);
        }
        animalsInCup.Clear();
        // With FastBlend, the vortex animation and its wait are skipped and the blendimal is built
        // in the same frame.
        if (!FastBlend) {
            vortex.StartBlendingSequence();
            environmentSounds.playBlendingEffect();

            blenderAnimations.Play(FULLBLENDERANIMATION);
            yield return new WaitForSeconds(blenderAnimations[FULLBLENDERANIMATION].length);
        }
        vortex.Clear();
        Blend();
        exit.GetComponent<BlenderExit>().Animate();
        // blending must be cleared before ToggleShown, which does nothing while blending. With
        // shown true, as ReadyToBlend required, the call hides the blender.
        blending = false;
        display.SetDisplay(0, BlenderSize);
        numberOfAnimalsInBlender = 0;
        ToggleShown();

        ui.resetBtnTextures();
        LoserTaunt.Instance.baseAnimalsLeft -= BlenderSize;
        blenderAnimations.Play(LIDCLOSEANIMATIONNAME);
    }

    private void Blend() {
        globalMusic.startGamePlayMusic();
        // Built at the exit facing world -X. It starts at zero scale.
        GameObject blendimal = (GameObject)Instantiate(blendimalPrototype, exit.transform.position, Quaternion.LookRotation(Vector3.left));
        pruneBodyParts(baseAnimals.ToArray(), blendimal.GetComponent<BlendimalSharedProperties>());
        blendimal.transform.localScale = Vector3.zero;
        baseAnimals.Clear();
        BlendimalStateMachine controller = blendimal.GetComponentInChildren<BlendimalStateMachine>();
        if (controller) {
            List<String> seenAbilities = new List<string>();
            // Only the first ability of each type is attached. For example, Jump, Dig, Jump gives
            // a blendimal with Jump and Dig, and the second Jump clone is destroyed.
            foreach (Ability a in abilities) {
                if (!seenAbilities.Contains(a.AbilityType())) {
                    seenAbilities.Add(a.AbilityType());
                    a.transform.parent = blendimal.transform;
                    a.SetBlendimal(controller);
                    controller.addAbility(a);
                    a.Enable();
                }
                else {
                    Destroy(a.gameObject);
                }
            }
        }
        else {
            Debug.LogError("Blendimal Controller not found");
        }
        abilities.Clear();
    }

    /// <summary>
    /// Every part whose name contains none of the given animal names goes to killList. Of the
    /// survivors, the last one matching the first name is returned, or null if none matches.
    /// Matching is by substring on the part name.
    /// </summary>
    private GameObject pruneBodyPart(List<GameObject> bodyParts, List<GameObject> killList, params string[] selectedAnimal) {
        GameObject selectedAnimalBodyPiece = null;
        foreach (GameObject bodyPart in bodyParts) {
            bool selectedAnimalIncludesBodyPart = true;
            foreach (string animal in selectedAnimal) {
                if (bodyPart.name.Contains(animal)) {
					selectedAnimalIncludesBodyPart = false;
                    break;
                }
            }
			if (selectedAnimalIncludesBodyPart) {
				killList.Add(bodyPart);
			}
			else if (bodyPart.name.Contains(selectedAnimal[0])) {
                selectedAnimalBodyPiece = bodyPart;
            }
        }
        return selectedAnimalBodyPiece;
    }
    
    private void pruneBodyParts(string[] availableAnimals, BlendimalSharedProperties blendimal) {
        Dictionary<String, List<GameObject>> bodyParts = blendimal.GetBodyParts();
        List<String> remainingAnimals = new List<string>(availableAnimals);
        List<GameObject> toBeRemoved = new List<GameObject>();
        
        // Head and both eyes come from the same random animal, so the face stays consistent.
        String headAnimal = remainingAnimals[UnityEngine.Random.Range(0, remainingAnimals.Count)];
        pruneBodyPart(bodyParts [HEADNAME], toBeRemoved, headAnimal);
        pruneBodyPart(bodyParts [LEFTEYENAME], toBeRemoved, headAnimal);
        pruneBodyPart(bodyParts [RIGHTEYENAME], toBeRemoved, headAnimal);

        string earAnimal = remainingAnimals[UnityEngine.Random.Range(0,remainingAnimals.Count)];
        pruneBodyPart(bodyParts [LEFTEARNAME], toBeRemoved, earAnimal);
        pruneBodyPart(bodyParts [RIGHTEARNAME], toBeRemoved, earAnimal);

        string tailAnimal = remainingAnimals [UnityEngine.Random.Range(0,remainingAnimals.Count)];
        pruneBodyPart(bodyParts [TAILNAME], toBeRemoved, tailAnimal);

        string animal1 = remainingAnimals[UnityEngine.Random.Range(0,remainingAnimals.Count)];
        string animal2 = remainingAnimals[UnityEngine.Random.Range(0, remainingAnimals.Count)];

        // Both front-leg lists keep parts of animal1 and animal2. When the two differ, the
        // returned animal1 left leg and animal2 right leg are hidden, leaving animal2's left leg
        // and animal1's right leg visible. When they are equal, one part survives per side and
        // stays visible.
        GameObject leftLeg = pruneBodyPart (bodyParts [FRONTLEFTLEGNAME], toBeRemoved, animal1, animal2);
        GameObject rightleg = pruneBodyPart (bodyParts [FRONTRIGHTLEGNAME], toBeRemoved, animal2, animal1);
        if (animal1 != animal2) {
            leftLeg.renderer.enabled = false;
            rightleg.renderer.enabled = false;
        }
        animal1 = remainingAnimals [UnityEngine.Random.Range (0, remainingAnimals.Count)];
        animal2 = remainingAnimals [UnityEngine.Random.Range (0, remainingAnimals.Count)];
		leftLeg = pruneBodyPart (bodyParts [BACKLEFTLEGNAME], toBeRemoved, animal1, animal2);
		rightleg = pruneBodyPart (bodyParts [BACKRIGHTLEGNAME], toBeRemoved, animal2, animal1);
		if (animal1 != animal2) {
			leftLeg.renderer.enabled = false;
			rightleg.renderer.enabled = false;
		}
		// List.Remove drops only the first matching name. With two copies of one animal, the body
		// can therefore still come from the head's animal.
		remainingAnimals.Remove(headAnimal);
        String remainingAnimal = remainingAnimals [UnityEngine.Random.Range (0, remainingAnimals.Count)];
        pruneBodyPart(bodyParts [BODYNAME], toBeRemoved, remainingAnimal);

        // Parts are collected across all choices and destroyed together afterward.
        foreach (GameObject removable in toBeRemoved) {
            Destroy(removable);
        }

    }
    /// <summary>
    /// Shows, in the editor, where prototypes spawn (yellow by default) and the vortex centre
    /// (red).
    /// </summary>
    void OnDrawGizmosSelected() {
        Gizmos.color = animalPrototypeGizmoColor;
        foreach (Vector3 v in availableAnimalPositions) {
            Gizmos.DrawSphere(transform.position + v, 1f);
        }
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position + centerOfBlender, 1f);
        Gizmos.color = Color.green;

    }

    internal void triggerDisplay() {
        // Called before numberOfAnimalsInBlender is incremented, so adding one shows the count
        // that includes the animal just landed.
        display.SetDisplay(numberOfAnimalsInBlender+1, BlenderSize);
    }

    internal void openLid() {
        // PlayQueued waits for the current clip to finish before the lid opens.
        blenderAnimations.PlayQueued(LIDOPENANIMATIONNAME);
        environmentSounds.playBlenderReadyEffect();
    }

    /// <summary>
    /// Performs the same ReadyToBlend check as BlenderButton and reports whether a blend was
    /// started.
    /// </summary>
    internal bool tryBlend() {
        if ( ReadyToBlend
            ) {
            StartCoroutine( BlendingSequence() );
            return true;
        }
        return false;
    }
}

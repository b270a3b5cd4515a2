/*
 * Drives one clickable animal. As a prototype, it shows its remaining-use count and, when clicked,
 * asks the Blender to drop a copy. As a falling copy, it registers its landing with the Blender
 * once and then crossfades into its stacked pose. Start caches the Blender, the sound manager, the
 * UI and the animal's non-Wait ability, which later feeds the UI and picks the base sound.
 * Landings chain: a copy counts after hitting anything that is not an animal, or after hitting an
 * animal that has already counted.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseAnimal : MonoBehaviour {
    private const float CROSSFADETIME = 0.3f;
    private const string IDLEANIMATIONNAME = "Idle";
    private const string FALLINGANIMATIONNAME = "Falling";
    private const string STACKEDANIMATIONNAME = "Laying Down";
    private const string BLENDERNAME = "Blender";
    private const string ENVIRONMENTSOUNDMANAGERNAME = "EnvironmentSoundManager";

    private Vector3 initialPosition;
    private int remainingUses;
    private const string MODELNAME = "Model";
    private Blender blender;
    private Animation anim;
    private bool drawNumbers = false;
    private bool falling;
    private EnvironmentSoundManager sound;
    private UserInterface ui;
    private bool hasTriggeredWorld;
    /// <summary>
    /// Read by other animals in OnCollisionEnter, so a copy that lands on an already counted animal
    /// can count as well.
    /// </summary>
    internal bool HasTriggeredWorld {
        get { return hasTriggeredWorld;  }
    }

    private Ability ability;
    // Use this for initialization
    void Awake () {
        // Prototypes keep drawing their count; StartFalling switches this off for dropped copies.
        drawNumbers = true;
        anim = transform.FindChild(MODELNAME).animation;
        if (!anim) {
            Debug.LogError("No animation found in baseanimal");
        }
    }

    private static Dictionary<string, int> al;
    void Start() {
        blender = GameObject.Find(BLENDERNAME).GetComponent<Blender>();
        initialPosition = transform.position - blender.transform.position;

        sound = GameObject.Find(ENVIRONMENTSOUNDMANAGERNAME).GetComponent<EnvironmentSoundManager>();
        ui = Camera.main.GetComponent<UserInterface>();
        anim.wrapMode = WrapMode.Loop;

        // An error is logged for the third and any later ability. The kept ability is the last one
        // whose AbilityType is not "Wait".
        Ability[] abilities = GetComponentsInChildren<Ability>();
        int nbr = 0;
        foreach (Ability a in abilities) {
            if (nbr >= 2) {
                Debug.LogError("Too many abilities in base animal. What is happening? BaseAnimal.cs");
            }
            if (a.AbilityType() != "Wait") {
                ability = a;
            }
            nbr++;
        }
    }


    public void SetRemainingUses(int x) {
        remainingUses = x;
    }

    void OnGUI() {
        if (drawNumbers) { 
            drawRemainingUses(); 
        }
    }

    private void drawRemainingUses() {
        Vector2 screenPos = Camera.mainCamera.WorldToScreenPoint(transform.position);
        int guiPosx = (int)screenPos.x + NumberDisplayer.GUINUMBEROFFSET_X;
        // WorldToScreenPoint measures y from the bottom, while OnGUI measures from the top, so y
        // is flipped. For example, on a 600-pixel-high screen, y = 100 becomes 500 before the
        // offset is added.
        int guiPosY = Screen.height - (int)screenPos.y + NumberDisplayer.GUINUMBEROFFSET_Y;
        NumberDisplayer.Instance().DisplayInt(remainingUses, new Vector2(guiPosx, guiPosY));
    }

    void OnMouseDown() {
        // remainingUses is only decremented when it is above zero and CreateCopy accepted, so it
        // never goes negative here.
        if (remainingUses > 0) {
            if (Camera.mainCamera.GetComponentInChildren<Blender>().CreateCopy(this)) {
                    SetRemainingUses(remainingUses - 1);
            }
        }
    }

    public void StartWaiting() {
        anim.Play(IDLEANIMATIONNAME);
        // Starts the looping idle at a random point in the clip. For example, 0.5 on a 2-second
        // clip starts playback at 1 second.
        anim[IDLEANIMATIONNAME].time = UnityEngine.Random.Range(0, 1f) * anim[IDLEANIMATIONNAME].length;
        falling = false;
    }
    public void StartFalling() {
        drawNumbers = false;
        anim.Play(FALLINGANIMATIONNAME);
        falling = true;
    }

    /// <summary>
    /// Each animal counts at most once, because hasTriggeredWorld is set on the first counted
    /// contact. A collision with an uncounted BaseAnimal is ignored, so a copy resting on one that
    /// has not landed yet waits for a later contact.
    /// </summary>
    void OnCollisionEnter(Collision c) {
        bool shouldTrigg = false;
        if (!hasTriggeredWorld) {
            if (c.gameObject.tag == "BaseAnimal") {
                if (c.gameObject.GetComponent<BaseAnimal>().HasTriggeredWorld) {
                    shouldTrigg = true;
                }
            }
            else {
                shouldTrigg = true;
            }
        }

        if (shouldTrigg) {
            sound.playDropInBlenderEffect();
            ui.addAbilityToUI(ability);
            hasTriggeredWorld = true;
            // triggerDisplay adds one to the counter before the increment below, so the display
            // shows the new total. The lid opens on the landing that makes the count equal
            // BlenderSize.
            blender.triggerDisplay();
            blender.numberOfAnimalsInBlender++;
            if (blender.numberOfAnimalsInBlender == blender.BlenderSize) {
                blender.openLid();
            }
            anim.CrossFade(STACKEDANIMATIONNAME, CROSSFADETIME);
        }
    }

    void OnTriggerEnter(Collider c) {
        // Picks the base sound from the cached ability's type. A type outside these five only logs
        // an error.
        switch ( ability.AbilityType() ) {
            case "Charge":
                sound.playRhinoBase();
                break;
            case "Dig":
                sound.playMoleBase();
                break;
            case "Explode":
                sound.playCowBase();
                break;
            case "Fly":
                sound.playBlowFishBase();
                break;
            case "Jump":
                sound.playBunnyBase();
                break;
            default:
                Debug.LogError("Base animal not identified. BaseSoundTrigger.cs");
                break;
        }
    }
}

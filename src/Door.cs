using UnityEngine;

/// <summary>
/// Represents a door that can be operated by a <see cref="ButtonControl"/> control.
/// </summary>
public class Door : ButtonControl
{
    private const string DOORPART1NAME = "Model/MECHANICALDOOR_DOOR_PART_001";
    private const string DOORPART2NAME = "Model/MECHANICALDOOR_DOOR_PART_002";
    private const string DOORPART3NAME = "Model/MECHANICALDOOR_DOOR_PART_003";
    private const string DOORPART4NAME = "Model/MECHANICALDOOR_DOOR_PART_004";
    private const string DOORCOLLIDERNAME = "DoorCollider";
    /// <summary>
    /// When open, the collider sits at local y 0 with zero height, so it no longer blocks; closed,
    /// it sits at y 3.75 with full height.
    /// </summary>
    private const float DOORCOLLIDEROPENPOSITION_Y = 0f;
    private const float DOORCOLLIDEROPENSCALE_Y = 0f;
    private const float DOORCOLLIDERCLOSEDPOSITION_Y = 3.75f;
    private const float DOORCOLLIDERCLOSEDSCALE_Y = 1f;
    /// <summary>
    /// Each door part slides this far down from its closed local position when open.
    /// </summary>
    private const float DOORHEIGHT = 5f;
    
    private float toggleSpeed = 15f;
    
    /// <summary>
    /// defines if door is open or closed.
    /// </summary>
    public bool open;
    
    private GameObject[] doorParts;
    private Vector3[] doorPartClosedPositions;
    private Vector3[] doorPartOpenPositions;
    private float[] doorPartVisibilityThresholds;
    private GameObject doorCollider;
    private EnvironmentSoundManager sound;
    
    // Use this for initialization
    void Start()
    {
        // A GameObject named EnvironmentSoundManager with this component must already exist in the
        // scene.
        sound = GameObject.Find("EnvironmentSoundManager").GetComponent<EnvironmentSoundManager>();
        doorCollider = transform.FindChild(DOORCOLLIDERNAME).gameObject;
        doorParts = new GameObject[4];
        doorParts[0] = transform.FindChild(DOORPART1NAME).gameObject;
        doorParts[1] = transform.FindChild(DOORPART2NAME).gameObject;
        doorParts[2] = transform.FindChild(DOORPART3NAME).gameObject;
        doorParts[3] = transform.FindChild(DOORPART4NAME).gameObject;
        
        doorPartClosedPositions = new Vector3[4];
        doorPartOpenPositions = new Vector3[4];
        doorPartVisibilityThresholds = new float[4];
        
        for (int i = 0; i < 4; i++)
        {
            doorPartClosedPositions[i] = doorParts[i].transform.localPosition;
            doorPartOpenPositions[i] = doorParts[i].transform.localPosition + (Vector3.down * DOORHEIGHT);
            // Thresholds step down per part: -1.25, -2.5, -3.75 and -5 for parts 0 to 3. They are
            // compared against the part's offset from its closed position.
            doorPartVisibilityThresholds[i] = -1.25f * (i + 1);
        }
    }
    
    /// <summary>
    /// Opens the door.
    /// </summary>
    public override void Activate()
    {
        sound.playDoorOpen ();
        open = true;
    }
    
    /// <summary>
    /// Closes the door.
    /// </summary>
    public override void Deactivate()
    {
        sound.playDoorClose ();
        open = false;
    }

    /// <summary>
    /// Toggles between opening and closing the door.
    /// </summary>
    public override void Toggle()
    {
        // Unlike Activate and Deactivate, this plays no sound.
        open = !open;
    }
    
    // Update is called once per frame
    void Update()
    {
        Vector3 newTargetColliderPosition = new Vector3(0, open ? DOORCOLLIDEROPENPOSITION_Y : DOORCOLLIDERCLOSEDPOSITION_Y, 0);
        Vector3 newTargetColliderScale = new Vector3(1, open ? DOORCOLLIDEROPENSCALE_Y : DOORCOLLIDERCLOSEDSCALE_Y, 1);
        // Lerp with t = speed × deltaTime eases toward the target. At 60 fps t is 0.25, closing a
        // quarter of the remaining gap each frame. Lerp clamps t at 1, so a frame longer than 1/15
        // s snaps straight to the target.
        doorCollider.transform.localPosition = Vector3.Lerp(doorCollider.transform.localPosition, newTargetColliderPosition, toggleSpeed * Time.deltaTime);
        doorCollider.transform.localScale = Vector3.Lerp(doorCollider.transform.localScale, newTargetColliderScale, toggleSpeed * Time.deltaTime);

        for (int i = 0; i < 4; i++)
        {
            doorParts[i].transform.localPosition =
                Vector3.Lerp(doorParts[i].transform.localPosition, open ? doorPartOpenPositions[i] : doorPartClosedPositions[i], toggleSpeed * Time.deltaTime);
            
            // Disable object when it is out of view to prevent clipping issues
            doorParts[i].renderer.enabled = doorParts[i].transform.localPosition.y - doorPartClosedPositions[i].y > doorPartVisibilityThresholds[i];
        }
    }
}

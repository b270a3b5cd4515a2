/*
 * Base component for one behaviour state of a blendimal. Start wires up the sibling state machine,
 * shared properties and sound manager, plus the child named Model, and sets the scene gravity.
 * Subclasses override the empty entry, per-frame, exit and collision hooks. They use the two
 * collider tests to learn whether another collider lies along the horizontal axis scaled by
 * localScale.x or along the vertical axis.
 */
using UnityEngine;

public abstract class BlendimalState : MonoBehaviour
{
    private const float GRAVITY = 25f;

    protected bool isAbility;
    protected bool isReadyToExitState;
    public bool IsAbility
    {
        set { isAbility = value; }
        get { return isAbility; }
    }

    protected BlendimalSoundManager sound;


    protected BlendimalStateMachine stateMachine;
    protected BlendimalSharedProperties sharedProperties;


    protected Transform rigTrans;
    
    public virtual void Start()
    {
        // Physics.gravity is scene-wide, so every state's Start sets it again to (0, -25, 0).
        Physics.gravity = -GRAVITY * Vector3.up;

        stateMachine = GetComponent<BlendimalStateMachine>();
        // Missing components only log errors; Start carries on, and later use of that null field
        // fails with a null reference.
        if (!stateMachine)
            Debug.LogError("Couldn't find blendimal stateMachine");

        sharedProperties = GetComponent<BlendimalSharedProperties>();
        if (!sharedProperties)
            Debug.LogError("Couldn't find blendimal shared Properties");

        rigTrans = transform.FindChild("Model");
        if (!rigTrans)
            Debug.LogError("Couldn't find blendimal animations");

        sound = GetComponent<BlendimalSoundManager>();
        if (!sound)
            Debug.LogError("Couldn't find Blendimal Sound Manager");

        isReadyToExitState = false;
    }


    //Calculates angle from this colliders bounds center to closest point on the bounds of parameter c
    //Returns true if the result of Dot product of angle * (transform end direction) is above w parameter
    protected bool IsColliderInFront(Collider c, float w = .95f)
    {
        Vector3 vecToC = collider.bounds.center;
        // If this center lies inside c's bounds, the closest point is the center itself, the
        // direction normalizes to zero and the test returns false.
        Vector3 vecToCPoint = (c.collider.ClosestPointOnBounds(vecToC) - vecToC).normalized;
        // The axis is Vector3.left times localScale.x, so the sign of the scale picks the facing
        // side; with scale.x 1 and c straight left the dot is 1 and the test passes at w .95. The
        // absolute value lets a collider straight behind pass too, and a scale magnitude above 1
        // lets wider angles pass.
        float d = Vector3.Dot(vecToCPoint, Vector3.left * transform.localScale.x);
        if (Mathf.Abs(d) > w)
        {
            Debug.Log("Front: " + Mathf.Abs(d));
        }
        return Mathf.Abs(d) > w;
    }

    //Same same as above basicly, but with dot towards down and smaller w
    protected bool IsColliderBelow(Collider c, float w = .5f)
    {
        Vector3 vecToC = collider.bounds.center;
        Vector3 vecToCPoint = (c.collider.ClosestPointOnBounds(vecToC) - vecToC).normalized;
        // With w .5 the direction must lie within 60 degrees of vertical, and the absolute value
        // accepts above as well as below.
        float d = Vector3.Dot(vecToCPoint, Vector3.down);
        if (Mathf.Abs(d) > w)
        {
            Debug.Log("Below: " + Mathf.Abs(d));
        }
        return Mathf.Abs(d) > w;
    }

    /// <summary>
    /// Default hooks do nothing, so a subclass only overrides the events it reacts to.
    /// </summary>
    public virtual void EnterState() { }
    public virtual void OnUpdate() { }
    public virtual void OnFixedUpdate() { }
    public virtual void ExitState() { }

    public virtual void OnBlendimalCollisionEnter(Collision c) { }
    public virtual void OnBlendimalCollisionStay(Collision c) { }
    public virtual void OnBlendimalTriggerExit(Collider c) { }
    public virtual void OnBlendimalTriggerEnter(Collider c) { }
    public virtual void OnBlendimalTriggerStay(Collider c) { }

    public virtual void OnNoseCollision(Collider c) { }
    public virtual void OnToeCollision(Collider c) { }




}

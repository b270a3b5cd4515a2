/*
 * Charge ability state. Entering it plays the Charge animation, dust and rhino sound, and a
 * coroutine flags the exit once the clip's length has passed. OnUpdate then hands control back to
 * the state machine's default state, while each physics step drives horizontal velocity.
 */
using UnityEngine;

public class BlendimalStateCharge : BlendimalState
{
    public float chargeSpeed = 20f;

    ParticleEmitter dustEmitter;
    public GameObject ChargeDust;

    Animation anim;

    const float ANIMATIONSCALE = 1f;
    const float CROSSFADETIME = .3f;

     const string CHARGEANIMATION = "Charge";

    bool bouncing;

    public override void Start()
    {
        // base.Start must run first because rigTrans and sound are set there.
        base.Start();


        GameObject go = (GameObject)Instantiate(ChargeDust, transform.position, Quaternion.identity);
        dustEmitter = go.GetComponent<ParticleEmitter>();
        dustEmitter.transform.parent = transform;

        isAbility = true;

        anim = rigTrans.animation;

        anim[CHARGEANIMATION].speed = ANIMATIONSCALE;
    }
    public override void EnterState()
    {
        isReadyToExitState = false;

        anim.CrossFade(CHARGEANIMATION, CROSSFADETIME);

        dustEmitter.emit = true;
        // The wait uses the clip length at speed 1, which matches ANIMATIONSCALE.
        StartCoroutine(waitThenExitChargeState(anim[CHARGEANIMATION].length));

        sound.playRhinoAction();

        bouncing = false;
    }

    public override void OnUpdate()
    {
        if (isReadyToExitState)
        {
            stateMachine.NextState = stateMachine.DefaultState;
        }
    }

    public override void ExitState()
    {
        dustEmitter.emit = false;
        sound.stopRhinoAction();
    }

    System.Collections.IEnumerator waitThenExitChargeState(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isReadyToExitState = true;
    }

    public override void OnFixedUpdate()
    {


        Vector3 velocityVector = rigidbody.velocity;

        // Only x is overwritten, keeping gravity's y and any z; a forward of (-1,0,0) gives x of
        // -20.
        velocityVector.x = chargeSpeed * transform.forward.normalized.x;

        rigidbody.velocity = velocityVector;
    }


}

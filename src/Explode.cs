/*
 * Explode ability for the cow. When enabled, it moves to its parent and adds a trigger sphere of
 * radius 7 that tracks GameObjects carrying a Destructable. ActivateOnce starts a single countdown
 * shown as 3, 2, 1. After three seconds the cow dies through CowKill, a hit or plain explosion
 * sound plays depending on whether anything is tracked, and each tracked Destructable still alive
 * is exploded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Explode : Ability
{
    public static string abilityType = "Explode";
    private float siz;
    private HashSet<GameObject> ObjectsInside; //compared by reference
	private  EnvironmentSoundManager sound;
    //######################### monoBehaviour methods ####################### 
	void Start()
	{
		sound = GameObject.Find ("EnvironmentSoundManager").GetComponent<EnvironmentSoundManager>();
	}
    public override void Enable()
    {
        ObjectsInside = new HashSet<GameObject>();
        base.Enable();
        // Snapping to the parent centres the trigger sphere on the blendimal.
        transform.position = transform.parent.position;

        SphereCollider collider = gameObject.AddComponent<SphereCollider>();
        collider.radius = 7;
        collider.center = Vector3.zero;
        collider.isTrigger = true;
    }

    //######################### programmer methods ####################### 
    protected void Exlpode()
    {
        // Destroy takes effect only at the end of the frame, so this component still plays the
        // sound and runs the loop after CowKill.
        transform.parent.GetComponentInChildren<BlendimalSharedProperties>().CowKill();
		if(ObjectsInside.Count > 0)
			sound.playCowExplodeHit();
		else
        	sound.playCowExplode();
		
        foreach (GameObject go in ObjectsInside)
        {
            // Objects destroyed since they entered the sphere are skipped.
            if (go)
            {
                Destructable destructable = go.GetComponentInChildren<Destructable>();

                if (destructable)
                {


                    destructable.Explode();
                }
            }
        }
    }

    protected IEnumerator ExplodeSquence()
    {
        // countDown feeds OnGUI. The delays total 1 + 1 + 0.6 + 0.4 = 3 seconds, with the fart
        // sound at 2.6 s and the cow sound stopped at 3 s.
        countDown = 3;
        yield return new WaitForSeconds(1f);
        countDown = 2;
        yield return new WaitForSeconds(1f);
        countDown = 1;

        yield return new WaitForSeconds(.6f);
        sound.playCowFart();
        
        yield return new WaitForSeconds(.4f);
        sound.stopCowAction();

        Exlpode();
    }
    /// <summary>
    /// A value of -1 hides the countdown, because OnGUI draws only values of 0 or above.
    /// </summary>
    int countDown = -1;
    bool first = true;

    public void OnTriggerEnter(Collider c)
    {
        //fix cow model
        if (first)
        {
            // The first trigger event of any kind resets the local scale to 1.
            transform.localScale = new Vector3(1, 1, 1);
            first = false;
        }

        //make list if kills within radius
        if (c.GetComponentInChildren<Destructable>())
        {
            ObjectsInside.Add(c.gameObject);
            Debug.Log("Add " + c.gameObject);
        }
    }
    public void OnTriggerExit(Collider c)
    {
        if (c.GetComponentInChildren<Destructable>())
        {
            ObjectsInside.Remove(c.gameObject);
            Debug.Log("Remove " + c.gameObject);
        }
    }
    /// <summary>
    /// This flag makes ActivateOnce start the sound and the sequence only once.
    /// </summary>
    bool triggered = false;
    public override void ActivateOnce()
    {
        if (!triggered)
        {
            sound.playCowAction();
            triggered = true;
            StartCoroutine(ExplodeSquence());
        }
    }
    public override string AbilityType()
    {
        return abilityType;
    }


    void OnGUI(){
        if(countDown>=0){
            
            Vector2 v =Camera.mainCamera.WorldToScreenPoint(transform.position);
            int posx = (int)(v.x);
            // The screen y is flipped for GUI coordinates and then shifted by six times
            // NumberDisplayer.GUINUMBEROFFSET_Y.
            int posy = Screen.height - (int)(v.y) +NumberDisplayer.GUINUMBEROFFSET_Y *6;
            NumberDisplayer.Instance().DisplayInt(countDown,new Vector2(posx,posy));
        }

    }
    public override void OnMouseOver()
    {
    
    }
}

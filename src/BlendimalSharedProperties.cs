/*
 * Holds state and effects shared by one blendimal: whether it is in a diggable zone, gizmo offsets
 * for digging, and its death. Body-part GameObjects are found once under the model's geometry
 * groups and then cached. Kill and CowKill both throw those parts apart as physics objects under a
 * temporary parent, then disable the state components and destroy the blendimal. Kill also clears
 * the alive flag on LoserTaunt.Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlendimalSharedProperties : MonoBehaviour
{
    public AudioClip blendimalDeath;
    //Diggable
    private bool inDigableZone = false;
    private GameObject diggableZone = null;
    public GameObject explodeParticles, cowExplodeParticles;
    /// <summary>
    /// These are offsets from the transform position; in this class they are read only by
    /// OnDrawGizmosSelected, which marks them with spheres.
    /// </summary>
    public Vector3 DigCenter = new Vector3(0, 0, 0);
    public Vector3 DigParticleSpawn = new Vector3(0, 0, 0);
    public Vector3 DigParticleSpawn2= new Vector3(0, 0, 0);
    public bool InDigableZone{get {return inDigableZone;}set{inDigableZone = value;}}
    public GameObject DiggableZone{get {return diggableZone;}set{diggableZone = value;}}
    
    /// <summary>
    /// These are substrings matched against child names, in this order, and a child is filed only
    /// under the first name it contains. For example, a child named "BODY_TAIL" lands under BODY
    /// and not under TAIL.
    /// </summary>
    public static readonly string[] BODYPARTNAMES = {"HEAD","BODY", "TAIL","EAR_LEFT","EAR_RIGHT","EYE_LEFT","EYE_RIGHT","LEG_FRONT_RIGHT","LEG_FRONT_LEFT","LEG_BACK_RIGHT","LEG_BACK_LEFT"};
    /// <summary>
    /// Paths are relative to this transform. findBodyParts reads childCount on each lookup without
    /// a null check, so every path must exist under the blendimal.
    /// </summary>
    private static readonly string[] GEOMETRYMASTERNAMES = {"Model/GEO_MASTER_GROUP/RABBIT_GROUP", "Model/GEO_MASTER_GROUP/MOLE_GROUP", "Model/GEO_MASTER_GROUP/RHINO_GROUP", "Model/GEO_MASTER_GROUP/COW_GROUP", "Model/GEO_MASTER_GROUP/BLOW_GROUP"};
    
    /// <summary>
    /// A null value means the search has not run yet; GetBodyParts fills it on first use.
    /// </summary>
    private Dictionary<string, List<GameObject>> bodyParts = null;
    
    
    /// <summary>
    /// Gets a map of all of the body parts, this is keyed on the body parts constants
    /// </summary>
    /// <returns>dictionary of gameobjects imported with the blendimal</returns>
    public Dictionary<string,List<GameObject>> GetBodyParts()
    {
        // The hierarchy is searched only on the first call; later calls return the same dictionary
        // instance.
        if(bodyParts == null)
        {
            bodyParts = findBodyParts(); 
        }
        return bodyParts;
    }
    
    
    /// <summary>
    /// This method is used to get the game objects for the body parts of the blendimal
    /// that are imported in. 
    /// </summary>
    /// <returns>maps the required GameObjects by name. </returns>
    private Dictionary<string,List<GameObject>> findBodyParts()
    {
        // A key is added only when at least one child matched it, so callers cannot assume every
        // BODYPARTNAMES entry is present.
        Dictionary<string,List<GameObject>> ret = new Dictionary<string, List<GameObject>>();
        //these are some transforms (likely made by maya) that contain the animals body parts. 
        foreach(string path in GEOMETRYMASTERNAMES)
        {
            Transform geoMaster = transform.FindChild(path);
            for(int i = 0; i < geoMaster.childCount; i++)
            {
                foreach(string str in BODYPARTNAMES)
                {
                    Transform child = geoMaster.GetChild(i);
                    if(child.name.Contains(str))
                    {
                        if(!(ret.ContainsKey(str)))
                        {
                            ret.Add(str, new List<GameObject>());
                        }
                        ret[str].Add(child.gameObject);
                        // Stopping at the first matching name keeps each child in one list only.
                        break;
                    }    
                }
            }
        }
        return ret;
    }
    
    public void Kill()
    {
        // Explode runs before SafeDestroy so the parts are reparented to the explosion object
        // before Destroy is requested; otherwise they would be destroyed together with the
        // blendimal.
        LoserTaunt.Instance.blendimalAlive = false;
        Explode();
        SafeDestroy();
    }
    public void CowKill()
    {
        CowExplode();
        SafeDestroy();
    }
    protected void SafeDestroy()
    {
        // Each state component is disabled before Destroy, which takes effect only at the end of
        // the frame, so none of them get further Update calls in between.
        gameObject.GetComponent<BlendimalStateMachine>().enabled = false;
        gameObject.GetComponent<BlendimalStateDig>().enabled = false;
        gameObject.GetComponent<BlendimalStateWalk>().enabled = false;
        gameObject.GetComponent<BlendimalStateJump>().enabled = false;
        gameObject.GetComponent<BlendimalStateCharge>().enabled = false;
        
        // A blendimal dying inside a dig zone tells the scene's DigTrigger, found by name, that it
        // left. If that object is absent, nothing happens.
        if (inDigableZone)
        {
            GameObject digTrigger = GameObject.Find("DigTrigger");
            if (digTrigger)
            {
                digTrigger.GetComponent<DigTriggerAlpha>().OnBlendimalExit();
            }
        }
        Destroy(gameObject);
    }

    public void Explode()
    {
        // The thrown parts are reparented to this new object so that they outlive the blendimal.
        GameObject trns = new GameObject();
        trns.AddComponent<TimedObjectDestructor>();
        trns.name = "Exploding Blendimal";
        Dictionary<string,List<GameObject>> parts = GetBodyParts();
        foreach(string str in parts.Keys)
        {
            foreach(GameObject go in parts[str])
            {
                ThrowBodyPart(go, trns.transform);
                // ThrowBodyPart ignores destroyed or null parts, and this check likewise skips
                // particles for them.
                if(go){
                    GameObject ps = (GameObject)Instantiate(explodeParticles, go.transform.position, Quaternion.identity);
                    // Parenting the particles to the part makes them follow it as it flies.
                    ps.transform.parent = go.transform;
                }
            }
        }
    }
    
    public void CowExplode()
    {
        GameObject trns = new GameObject();
        trns.AddComponent<TimedObjectDestructor>();
        trns.name = "Exploding Blendimal";
        // The cow explosion is centred on the world-space bounds of this object's collider.
        Vector3 pos = collider.bounds.center;
        GameObject go = (GameObject)Instantiate(cowExplodeParticles, pos, Quaternion.identity);
        go.transform.parent = trns.transform;
        Camera.mainCamera.GetComponent<CameraControl>().shakeCamera();
        Dictionary<string,List<GameObject>> parts = GetBodyParts();
        foreach(string str in parts.Keys)
        {
            foreach(GameObject gameObj in parts[str])
            {
                ThrowBodyPart(gameObj, trns.transform);
                // The fire prefab is read from the CowExplosion component on the explosion
                // instance spawned above.
                GameObject fireParticle = go.GetComponent<CowExplosion>().FireParts;
                if(gameObj){
                    // The fire is spawned at the rigidbody's world centre of mass, which
                    // ThrowBodyPart has just set from the renderer bounds.
                    GameObject ps = (GameObject)Instantiate(fireParticle, gameObj.GetComponent<Rigidbody>().worldCenterOfMass, Quaternion.identity);
                    ps.transform.parent = gameObj.transform;
                }
            }
        }
    }
    

    protected void ThrowBodyPart(GameObject Part, Transform explosionTrans)
    {
        if (Part == null)
        {
            return;
        }
        Part.transform.parent = explosionTrans;
        // Every part gets a new Rigidbody with mass 1, so the fixed forces below push large and
        // small parts alike.
        Rigidbody rb = Part.gameObject.AddComponent<Rigidbody>();
        rb.useGravity = true;
        MeshRenderer ren = Part.GetComponent<MeshRenderer>();
        if (ren)
        {
            // The centre of mass is the renderer's bounds centre converted to local space. If a
            // part has both kinds of renderer, the skinned one wins because it is set last.
            rb.centerOfMass = Part.transform.InverseTransformPoint(ren.bounds.center);
        }
        SkinnedMeshRenderer ren2 = Part.GetComponent<SkinnedMeshRenderer>();
        if (ren2)
        {
            rb.centerOfMass = Part.transform.InverseTransformPoint(ren2.bounds.center);
        }
        rb.mass = 1;
        // This applies an explosion force of 1400 from the blendimal's position with radius 10 and
        // no upward modifier, then a push of 1000 along -Z and a random spin of -150 to 150 about
        // local Z.
        rb.AddExplosionForce(1400, transform.position, 10, 0);
        rb.AddForce(-1000 * Vector3.forward);
        rb.AddRelativeTorque(150 * Random.Range(-1f, 1f) * Vector3.forward);
        Part.AddComponent<SmoothVanish>();
        Part.AddComponent<ShowCenterOfMass>();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position + DigCenter, .25f);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position + DigParticleSpawn, .25f);
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.position + DigParticleSpawn2, .25f);
      
    }
}

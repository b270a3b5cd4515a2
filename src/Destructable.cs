using UnityEngine;

//Attach to anything you would like to be destroyable by the RHINO Blendimal state
public class Destructable : MonoBehaviour {

	private EnvironmentSoundManager sound;
	
	public GameObject particles;
	
	CameraControl cam;
	
	public float explosionForce = 1000;
	public float explosionRadius = 10;
	public float explosionUpMod = 5;
	public float explosionTorque = 100;
	
	void Start()
	{
		sound = GameObject.Find("EnvironmentSoundManager").GetComponent<EnvironmentSoundManager>();
		cam = Camera.mainCamera.GetComponent<CameraControl>();
	}

	//Remove object and add particle effects and make rigidbody shards.
	public void Explode()
	{
		cam.shakeCamera ();

		// Shards and particles move under a separate holder object so they outlive this object,
		// which is destroyed at the end.
		GameObject exceptionTester = new GameObject("RockExplosion");

		TimedObjectDestructor tod = exceptionTester.AddComponent<TimedObjectDestructor>();
		exceptionTester.transform.position = this.transform.position;

		MeshRenderer[] rs = transform.GetComponentsInChildren<MeshRenderer>();

		for(int i = 0; i < rs.Length; i++) {
			// Reparenting must happen before Destroy, or the shards would vanish with this object.
			rs[i].transform.parent = exceptionTester.transform;
			Rigidbody rigid = rs[i].gameObject.AddComponent<Rigidbody>(); //Add rigidbodies to ALL children
			
			rigid.AddExplosionForce(explosionForce, transform.position, explosionRadius, explosionUpMod);
			// Random spin in -1..1 times the torque about the local forward axis, so each shard
			// tumbles differently.
			rigid.AddRelativeTorque(explosionTorque*Random.Range(-1f,1f) * Vector3.forward);
		}

		// Read before Destroy; the particles spawn at the collider's centre.
		Vector3 pCenter = collider.bounds.center;
		GameObject boom =  (GameObject) Instantiate(particles, pCenter, Quaternion.identity);

		boom.transform.parent = exceptionTester.transform;

		Destroy(gameObject);
	}
}

/*
 * Tears animals apart into separate limb objects parented under this object, then swirls every
 * child on its own random circular path while it tumbles toward random rotations. After a short
 * delay the whole swirl drops until it reaches a set depth, and then Clear destroys every child
 * and resets the fall. Call AddAnimal before StartBlendingSequence, because the trajectory and
 * rotation lists are sized from the child count at start, and Update and the rotation coroutine
 * index them by child position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlenderVortex : MonoBehaviour 
{
	private struct Trajectory
	{
		public Vector3 center;
		public float radius;
		public float angularVelocity;
	}
	
	/// <summary>
	/// Set to zero by Clear but not otherwise read here.
	/// </summary>
	private float rotationSpeed;

	List<Transform> rotatingObjects;
	

	private bool running;
	private float axisOffset;
	List<Trajectory> trajectories;
	List<Quaternion> targetRot;
	/* fall stuff */
	private bool fall;
	/// <summary>
	/// In units per second. With maxDist at -9, the drop lasts about 9 / 70, or 0.13 seconds,
	/// before Clear runs.
	/// </summary>
	private float fallvelocity =70;
	private Vector3 FallOffset = Vector3.zero;
	private float maxDist = -9;
	private float delaybefroreFall = 0.75f;

	void Awake()
	{
		rotatingObjects = new List<Transform>();
		trajectories = new List<Trajectory>();
		targetRot = new List<Quaternion>();
	}
	public void AddAnimal(GameObject animal)
	{
		FreeBodyParts(animal, gameObject);
		GameObject.Destroy(animal);
	}

	public void StartBlendingSequence()
	{
		// Gives each current child its own path: a circle of radius 1 to 1.5 at a random height
		// from 0 to 5.5, spun at 300 to 800 degrees per second.
		for (int i = 0; i < transform.childCount; i++)
		{
			Trajectory trajectory;
			trajectory.center = new Vector3(axisOffset,Random.Range(0f,5.5f),0);
			trajectory.radius = Random.Range(1f, 1.5f);
			trajectory.angularVelocity = Random.Range(300, 800);
			trajectories.Add(trajectory);
			targetRot.Add(Quaternion.identity);
		}
		running = true;
		// Started by name so that Clear can stop it with StopCoroutine on the same string; Unity's
		// string overload only stops coroutines that were started by name.
		StartCoroutine("setTargetRotations");
		StartCoroutine(BlendingSquence());

	}

	private IEnumerator BlendingSquence()
	{
		// Swirls in place for 0.75 seconds before the fall starts.
		yield return new WaitForSeconds(delaybefroreFall);
		fall = true;
	}


	private IEnumerator setTargetRotations()
	{
		while (true)
		{
			// Every 0.1 seconds each child gets a new random target orientation, which Update
			// eases toward, so the tumbling changes direction.
			yield return new WaitForSeconds(0.1f);
			for (int i = 0; i < transform.childCount; i++)
			{
				targetRot[i] = Random.rotation;
			}
		}
	}

	void Update()
	{
		if (running)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				// Angles come from absolute time rather than accumulated steps, so positions stay
				// on the circle. For example, at 300 degrees per second and Time.time of 1, the
				// angle is 300 degrees, about 5.24 radians.
				float angle = Time.time * trajectories[i].angularVelocity * Mathf.Deg2Rad;
				Vector3 vPointOrig = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));

				// The path circles in the horizontal plane around its center. FallOffset shifts
				// every child down equally once the fall starts.
				Vector3 vPoint = FallOffset+(trajectories[i].center + trajectories[i].radius * vPointOrig);
				
				transform.GetChild(i).position = transform.position+vPoint;

				// A factor of 20 times the frame time, about 0.33 at 60 fps, makes each child snap
				// quickly toward its latest random target.
				transform.GetChild(i).rotation = Quaternion.Lerp(transform.GetChild(i).rotation, targetRot[i], 20 * Time.deltaTime);
			}
			if (fall)
			{
				if (FallOffset.y > maxDist)
				{
					FallOffset -= fallvelocity * Vector3.up * Time.deltaTime;
				}
				else
				{
					Clear();
				}
			}

		}
	}
	/// <summary>
	/// Stops the swirl and destroys the children. Unity defers Destroy to the end of the frame, so
	/// the loop still sees every child by index while it runs.
	/// </summary>
	public void Clear()
	{
		trajectories.Clear();
		rotationSpeed = 0;
		running = false;
		StopCoroutine("setTargetRotations");
		
		for (int i = 0; i < transform.childCount; i++)
		{	
			GameObject.Destroy(transform.GetChild(i).gameObject);
		}
		FallOffset = Vector3.zero;
		fall = false;
	}
	/// <summary>
	/// Extracts each named body part type in turn, then destroys the source's Model subtree once
	/// every part has been copied out.
	/// </summary>
	public void FreeBodyParts(GameObject src, GameObject dst)
	{
		
		FreeBodyPart(Blender.BODYNAME,src, dst);
		FreeBodyPart(Blender.LEFTEYENAME,src, dst);
		FreeBodyPart(Blender.RIGHTEYENAME,src, dst);
		FreeBodyPart(Blender.HEADNAME,src, dst);
		FreeBodyPart(Blender.FRONTLEFTLEGNAME,src, dst);
		FreeBodyPart(Blender.FRONTRIGHTLEGNAME, src, dst);
		FreeBodyPart(Blender.BACKLEFTLEGNAME,src, dst);
		FreeBodyPart(Blender.BACKRIGHTLEGNAME,src, dst);
		FreeBodyPart(Blender.LEFTEARNAME,src, dst);
		FreeBodyPart(Blender.RIGHTEARNAME,src, dst);
		FreeBodyPart(Blender.TAILNAME,src, dst);
		GameObject.Destroy(src.transform.FindChild("Model").gameObject);
	}

	protected void FreeBodyPart(string Part, GameObject src, GameObject dst)
	{

			// Only grandchildren of Model/GEO_MASTER_GROUP are checked, and a part matches if its
			// name merely contains the given string, so every such match is extracted.
			Transform t = src.transform.FindChild("Model/GEO_MASTER_GROUP");
			for (int i = 0; i < t.GetChildCount(); i++)
			{
				Transform t2 = t.GetChild(i);
				for (int i2 = 0; i2 < t2.GetChildCount(); i2++)
				{
					if (t2.GetChild(i2).gameObject.name.Contains(Part))
					{
						Transform tr = t2.GetChild(i2);
						// Creates an empty pivot at the part's world position, parented to the
						// destination, which holds the baked copies.
						GameObject G = new GameObject("Limb ");
						G.transform.position = tr.transform.position;
						G.transform.parent = dst.transform;
						// Destroy only takes effect at the end of the frame, so the skinned
						// renderer below can still be read from this object.
						GameObject.Destroy(tr.gameObject);
						if (tr.GetComponent<SkinnedMeshRenderer>())
						{
							SkinnedMeshRenderer skinnedMeshRenderer = tr.GetComponent<SkinnedMeshRenderer>();
							// Bakes the skinned mesh's shared geometry into a static MeshRenderer
							// and MeshFilter copy, since a skinned mesh cut loose from its rig
							// would not keep its pose.
							GameObject gameObjectCopy = new GameObject(tr.gameObject.name);
							gameObjectCopy.AddComponent<ShowCenterOfMass>();
							MeshRenderer meshRender = gameObjectCopy.AddComponent<MeshRenderer>();
							MeshFilter meshFilter = gameObjectCopy.AddComponent<MeshFilter>();

							meshRender.materials = skinnedMeshRenderer.materials;
							meshFilter.mesh.vertices = skinnedMeshRenderer.sharedMesh.vertices;
							meshFilter.mesh.normals = skinnedMeshRenderer.sharedMesh.normals;
							meshFilter.mesh.uv = skinnedMeshRenderer.sharedMesh.uv;
							meshFilter.mesh.triangles = skinnedMeshRenderer.sharedMesh.triangles;
							gameObjectCopy.transform.parent = G.transform;
							// Moves the copy by the pivot position minus the mesh bounds center,
							// so the mesh geometry sits around the pivot.
							gameObjectCopy.transform.position = G.transform.position - meshRender.bounds.center;
							gameObjectCopy.layer = 11;

							// Builds a second identical copy and flips its z scale, so each limb
							// shows as a mirrored pair.
							GameObject gameObjectCopy2 = new GameObject(tr.gameObject.name);
							gameObjectCopy2.AddComponent<ShowCenterOfMass>();
							meshRender = gameObjectCopy2.AddComponent<MeshRenderer>();
							meshFilter = gameObjectCopy2.AddComponent<MeshFilter>();
							
							meshRender.materials = skinnedMeshRenderer.materials;
							meshFilter.mesh.vertices = skinnedMeshRenderer.sharedMesh.vertices;
							meshFilter.mesh.normals = skinnedMeshRenderer.sharedMesh.normals;
							meshFilter.mesh.uv = skinnedMeshRenderer.sharedMesh.uv;
							meshFilter.mesh.triangles = skinnedMeshRenderer.sharedMesh.triangles;
							gameObjectCopy2.transform.parent = G.transform;
							gameObjectCopy2.transform.position = G.transform.position-meshRender.bounds.center;
							Vector3 scale = gameObjectCopy2.transform.localScale;
							scale.z = -scale.z;
							gameObjectCopy2.transform.localScale = scale;
							gameObjectCopy2.layer = 11;
						}
					}
				}
			}
		
	}
}

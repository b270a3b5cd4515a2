using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//Ground trigger does the following: spawn dirt particles, remove alpha of ground where Blendimals have been.
public class DigTriggerAlpha : MonoBehaviour {
	/// <summary>
	/// At most this many recent dig positions are kept; older ones drop out and stop keeping their
	/// hole open.
	/// </summary>
	private const int MAXPOS = 10;

	private GameObject blendimal;

	public GameObject particles;
	private float partT;
	private float timetoPart = 0.1f;

	private Material digMaterial; //The material to set alpha of.
	private Texture2D alpha; //The texture to generate for shader.

	public float HoleRadius = 80f; //Dig hole radius.
	public float NoiseContrib = 5f;

	/// <summary>
	/// The alpha mask is this many times coarser than the tiled ground texture; higher values mean
	/// fewer pixels to update.
	/// </summary>
	public int AlphaResScale = 8;//Scale of resolution. Game has to run smoothly.
	private int LayerW;
	private int LayerH;
	private Texture2D perlinTex;
	
	public float NoiseScale_PressNToUpdate = 1.0f;
	
	public float lacunarity = 6.18f;
	public float h = 0.5f;
	public float octaves = 8.379f;	
	private float offset = 0.75f;
	
	private Queue<Vector2> positions;

	// Use this for initialization
	void Start () {
		//Set tilling size to fit people
		float groundX = transform.parent.localScale.x;
		// The Y scale is read as the ground's depth.
		float groundZ = transform.parent.localScale.y;
		
		//Lets rest our eyes:
		Vector2 tilSz = new Vector2(0.5f * groundX / 5f, 0.5f * groundZ / 5f);
		Vector2 alpSz = new Vector2(0.5f * groundX / 5f, 0.5f * groundZ / 5f);
		transform.parent.Find("BackGround").gameObject.GetComponent<MeshRenderer>().sharedMaterial.mainTextureScale = tilSz;
		transform.parent.Find("DiggableLayer").gameObject.GetComponent<MeshRenderer>().sharedMaterial.mainTextureScale = alpSz;

		digMaterial = transform.parent.Find("DiggableLayer").GetComponent<MeshRenderer>().material;

		int texH = digMaterial.mainTexture.height;
		int texW = digMaterial.mainTexture.width;

		Vector2 tiles = digMaterial.mainTextureScale;

		// Mask size follows tiling times texture size divided by the scale; e.g. 2 tiles of 512 px
		// at scale 8 gives 128 px.
		LayerH = (int)(tiles.y*texH / AlphaResScale);
		LayerW = (int)(tiles.x*texW / AlphaResScale);

		// Clamp keeps edge pixels from wrapping onto the opposite side.
		alpha = new Texture2D (LayerW, LayerH, TextureFormat.Alpha8, false);
		alpha.wrapMode = TextureWrapMode.Clamp;
		
		//Every sneeze, we might want to alter what positions. This would be the position-"List"/Queue.
		positions = new Queue<Vector2>();

		//Fractal noise texture used to roughen the hole edges.
		
		bool single = true;
		
		int width = LayerW, height = LayerH;
		float scale = NoiseScale_PressNToUpdate;

		Perlin p = new Perlin();
		FractalNoise f = new FractalNoise(h,lacunarity,octaves, p);
		perlinTex = new Texture2D(width, height);
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				if (single)
				{
					// Time.time shifts the noise so each start gives different hole edges; only
					// the alpha channel is read later.
					float v = f.HybridMultifractal(x * NoiseScale_PressNToUpdate + Time.time, NoiseScale_PressNToUpdate* y + Time.time, offset);
					perlinTex.SetPixel(x, y, new Color(v,v,v, v));
				}
				else
				{
					float u = f.HybridMultifractal(scale * x+ 0, scale * y+ 0, offset);
					float w = f.HybridMultifractal(scale * x+ 161.7f, scale * y+ 161.7f, offset);
					float z = f.HybridMultifractal(scale * x+ 591.1f, scale * y+ 591.1f, offset);
					perlinTex.SetPixel(x, y, new Color(u, w, z, 1));
				}
				
			}
		}
		perlinTex.Apply();

		//Start with all positive alpha (not transparent), for now.
		for (int x = 0; x < LayerW; x++)
		{
			for (int y = 0; y < LayerH; y++)
			{
				alpha.SetPixel(x,y,new Color(1,1,1,1));
			}
		}
		alpha.Apply();
		// Mask starts fully opaque, so the ground is whole until dug.
		digMaterial.SetTexture("_AlphaTex", alpha);
	}

	void OnTriggerEnter(Collider c) {
		if (c.gameObject.tag == "Blendimal")
		{
			BlendimalSharedProperties state = c.GetComponent<BlendimalSharedProperties>();
			state.InDigableZone = true;
			state.DiggableZone = transform.parent.gameObject;
			blendimal = c.gameObject;

			// Stopping clearPositions keeps a re-entering Blendimal from having its new holes
			// wiped.
			StartCoroutine("savePositions");
			StopCoroutine("clearPositions");
			c.gameObject.GetComponent<BlendimalStateDig>().OnBlendimalTriggerEnter(collider);
		}
	}

	void Update () {
		if (!blendimal) return;
		partT += Time.deltaTime;
		if (partT > timetoPart)
		{
			Vector3 pMin = Vector3.zero;

			// Particles spawn every 0.1 s, only while the spawn point is inside this trigger's
			// bounds.
			Vector3 posi = pMin + blendimal.transform.TransformPoint(blendimal.GetComponent<BlendimalSharedProperties>().DigParticleSpawn);
			if (transform.gameObject.collider.bounds.Contains(posi))
			{
				GameObject parts = (GameObject) Instantiate(particles,posi, Quaternion.identity);
				//Destroy after 1 second:
				TimedObjectDestructor dest =  parts.AddComponent<TimedObjectDestructor>();
                dest.TimeBeforeDestroy = 1f;
				ParticleEmitter[] prts = parts.GetComponentsInChildren<ParticleEmitter>();
				foreach (ParticleEmitter p in prts)
				{
					// Pushes dirt backwards relative to the Blendimal's heading.
					p.localVelocity -= 5f * blendimal.transform.forward;
				}
			}
			partT = 0;
		}

	}

	//UPATE ALPHA: Iterate through all pixels near the stored positions, to see whether a pixel lies within a hole.
	private void UpdateAlpha()
	{
		//Bounding for our iteration
		Vector2 currentMinBound = new Vector2(Mathf.Infinity, Mathf.Infinity), currentMaxBound = new Vector2(Mathf.NegativeInfinity,Mathf.NegativeInfinity);

		foreach (Vector2 p in positions)
		{
			if (p.x < currentMinBound.x)
			{
				currentMinBound.x = p.x;
			}
			if (p.x > currentMaxBound.x)
			{
				currentMaxBound.x = p.x;
			}

			if (p.y < currentMinBound.y)
			{
				currentMinBound.y = p.y;
			}
			if (p.y > currentMaxBound.y)
			{
				currentMaxBound.y = p.y;
			}
		}
		// Radius is converted to mask pixels; e = Ra²/8 is the squared-distance threshold, e.g.
		// radius 80 at scale 8 gives Ra 10 and e 12.5.
		float Ra = HoleRadius/AlphaResScale;
		float e = Ra*Ra / 8f;


		currentMinBound -= new Vector2(Ra, Ra);
		currentMaxBound += new Vector2(Ra, Ra);
		
		for (int x = (int)currentMinBound.x; x < (int)currentMaxBound.x; x++)
		{
			if (x >= 0 && x < LayerW)
			{
				for (int y = (int)currentMinBound.y; y < (int)currentMaxBound.y; y++)
				{
					if (y>= 0 && y < LayerH)
					{
						float d = 1;
						float dist = Mathf.Infinity;
						foreach(Vector2 p in positions)
						{
							// Distance to the nearest stored position only, kept squared for
							// speed.
							float g = Vector2.SqrMagnitude(new Vector2(p.x-(float)x, p.y-(float)y));
							if (g < dist)
								dist = g;
						}

						// Adds between 0.5 and 1 times NoiseContrib, so darker noise pixels reach
						// the threshold first and edges look ragged.
						dist += NoiseContrib*(1-0.5f*perlinTex.GetPixel(x,y).a);
						//Noise - darker areas trigger earlier.

						if (dist <= e)
						{
                            d = 0; //No falloff.
						}
						// Pixels in the box but outside every hole are set back to opaque, which
						// is how old holes close.
						alpha.SetPixel(x, y, new Color(0, 0, 0, d));
					}
				}
			}
		}
		
		alpha.Apply ();
	}

	private IEnumerator savePositions()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			//Resolution of texture vs scale of the texture itself.
			if (!blendimal)
			{
				OnBlendimalExit();
				yield break;
			}
			// Dig centre relative to the ground's position; only x and y are used.
			Vector4 pos = blendimal.transform.TransformPoint(blendimal.GetComponent<BlendimalSharedProperties>().DigCenter) - transform.parent.position;


			Vector2 scale = transform.parent.Find("DiggableLayer").GetComponent<MeshRenderer>().material.mainTextureScale;
			// Converts world offset to mask pixels with the axis flipped: offset 0 lands in the
			// middle, offsets of plus or minus one extent land at the edges.
			pos.x = (0.5f - pos.x/transform.parent.collider.bounds.extents.x/2) * LayerW;
			pos.y = (0.5f - pos.y/transform.parent.collider.bounds.extents.y/2) * LayerH;
			positions.Enqueue(new Vector2(pos.x, pos.y));
			UpdateAlpha ();
			
			// The new position is drawn before the oldest is dropped, so up to MAXPOS+1 count in
			// one update.
			if
				(positions.Count >  MAXPOS)
				positions.Dequeue();
		}
	}

	//Used to reset all holes, for instance on exiting triggered zone.
	private IEnumerator clearPositions() 
	{ 
		yield return new WaitForSeconds(0.1f);
		// Holes shrink away one stored position per 0.1 s, then the whole mask is reset to opaque.
		while(positions.Count > 0)
		{
			yield return new WaitForSeconds(0.1f);
			UpdateAlpha();
			if (positions.Count > 0)
				positions.Dequeue();
		}
		yield return new WaitForSeconds(0.1f);
		for (int x = 0; x < LayerW; x++)
		{
			for (int y = 0; y < LayerH; y++)
			{
				alpha.SetPixel(x,y,new Color(1,1,1,1));
			}
		}
	alpha.Apply();
	}
	
	public void OnBlendimalExit()
	{
		// Clearing the reference also stops particle spawning in Update.
		blendimal = null;
		StopCoroutine("savePositions");
		StartCoroutine("clearPositions");
	}

	void OnTriggerExit(Collider c){
		if (c.gameObject.tag == "Blendimal") {
			if(blendimal)
			{
				BlendimalSharedProperties state = blendimal.gameObject.GetComponent<BlendimalSharedProperties> ();
				state.InDigableZone = false;
			}
			OnBlendimalExit();
		}
	}
}

using UnityEngine;

public class KillZone : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider c)
	{
		// The component is looked up again for Kill; only enabled Blendimals are killed, so a
		// disabled one passes through.
		if (c.gameObject.tag == "Blendimal")
		{
			BlendimalSharedProperties s = c.gameObject.GetComponent<BlendimalSharedProperties>();
			if (s.enabled)
				c.gameObject.GetComponent<BlendimalSharedProperties>().Kill();
		}
	}
}

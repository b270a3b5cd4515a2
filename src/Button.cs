/*
 * Acts as a pressure button triggered by Blendimal-tagged colliders: on entry it plays a sound,
 * lowers its cylinder child, and half a second later applies one action to each target, indexed in
 * parallel with Manipulations. Start colors the cylinder and every target from the chosen
 * Buttoncolor. With Multiuse set, a further coroutine raises the button again and plays the off
 * sound after one more second; otherwise down stays true and later entries are ignored.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour {
	
	private const string BLENDIMALTAG = "Blendimal";
	private const string ENVIRONMENTSOUNDMANAGERNAME = "EnvironmentSoundManager";
	private const string BUTTONNAME = "BUTTEN_MASTER_UPDATER/pCylinder1";
	private const float BUTTONLOW_Y = 0.4f;
	private const float BUTTONHIGH_Y = 1.35f;
	private const float BUTTONSPEED = 15.0f;

	public enum Buttoncolor { Red = 0, Green = 1, Yellow = 2, Blue = 3 };
	public Buttoncolor color;
	public Material redMaterial;
	public Material yellowMaterial;
	public Material blueMaterial;
	public Material greenMaterial;
	public ButtonControl[] ObjectsToManipulate;
	public ButtonControl.Action[] Manipulations;
	public bool Multiuse;

	private EnvironmentSoundManager sound;
	private bool down;
	private Transform button;

	void Start () {
		if (ObjectsToManipulate.Length == 0)
			Debug.LogError("Button has nothing to manipulate");
		// Manipulations is read with the same index as ObjectsToManipulate, so the two arrays must
		// have equal length; a mismatch is only logged here.
		if (Manipulations.Length != ObjectsToManipulate.Length)
			Debug.LogError("You must give the button one manipulation for each object to manipulate.");

		down = false;
		sound = GameObject.Find(ENVIRONMENTSOUNDMANAGERNAME).GetComponent<EnvironmentSoundManager>();
		button = transform.FindChild(BUTTONNAME);
		button.renderer.material = buttonColorToMaterial(color);
		foreach (ButtonControl bc in ObjectsToManipulate)
		{
			bc.SetColor(buttonColorToColor(color));
		}
	}

	private Material buttonColorToMaterial(Buttoncolor bc)
	{
		switch (bc)
		{
			case Buttoncolor.Blue:
			return blueMaterial;
			case Buttoncolor.Green:
			return greenMaterial;
			case Buttoncolor.Red:
			return redMaterial;
			case Buttoncolor.Yellow:
			return yellowMaterial;
		}
		return null;
	}

	private Color buttonColorToColor(Buttoncolor bc)
	{
		switch (bc)
		{
		case Buttoncolor.Blue:
			return Color.blue;
		case Buttoncolor.Green:
			return Color.green;
		case Buttoncolor.Red:
			return Color.red;
		case Buttoncolor.Yellow:
			return Color.yellow;
		}
		return Color.white;
	}
	
	void OnTriggerEnter (Collider c) {
		
		// Only register if a Blendimal sets it off.
		if (c.gameObject.tag == BLENDIMALTAG && !down)
		{
			sound.playButtonOn();
			// Setting down before the coroutine starts blocks any re-entry until WaitThenReset
			// clears it.
			down = true;
			StartCoroutine(WaitThenManipulate()); //Must wait for sound to "build up"...
		}
	}

	void Update()
	{
		//Depress/retract the button gently:
		Vector3 p = button.localPosition;
		// The Lerp factor BUTTONSPEED*deltaTime closes that fraction of the remaining gap each
		// frame, e.g. about 0.25 at 60 fps, so the cap eases toward 0.4 or 1.35; Lerp clamps
		// factors above 1, which makes it snap.
		p.y = Mathf.Lerp(p.y, down ? BUTTONLOW_Y : BUTTONHIGH_Y, BUTTONSPEED * Time.deltaTime);
		button.localPosition = p;
	}

	IEnumerator WaitThenReset()
	{
		yield return new WaitForSeconds(1.0f);
		down = false;
		sound.playButtonOff();
	}
	
	IEnumerator WaitThenManipulate()
	{
		yield return new WaitForSeconds(0.5f);
		//Manipulate:
		for (int i=0; i < ObjectsToManipulate.Length; i++)
		{
			switch (Manipulations[i])
			{
			case ButtonControl.Action.DoNothing:
				break;
			case ButtonControl.Action.Activate:
				ObjectsToManipulate[i].Activate();
				break;
			case ButtonControl.Action.Deactivate:
				ObjectsToManipulate[i].Deactivate();
				break;
			case ButtonControl.Action.Toggle:
				ObjectsToManipulate[i].Toggle();
				break;
			}
		}
		if (Multiuse)
		{
			StartCoroutine(WaitThenReset());
		}
	}
}

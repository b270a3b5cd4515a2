using UnityEngine;

/// <summary>
/// A light source that can be controlled by a <see cref="ButtonControl"/>.
/// </summary>
public class Lamp : ButtonControl
{
	private const string LIGHTNAME = "Point light";
	private static string GLASSMODELNAME = "Blendimal_asset_sirene_IA_v001/polySurface2";
	private const float PULSESPEED = 7f;
	private const float PULSEMAX = 8f;
	
	
	/// <summary>
	/// Defines if the lamp is pulsing.
	/// </summary>
	public bool Pulsing = true;
	
	private Light light;
	private Material mat;
	
	// Use this for initialization
	void Start ()
	{
		light = transform.FindChild(LIGHTNAME).light;
		// A lamp that starts without pulsing glows at full intensity at once.
		if (!Pulsing) light.intensity = PULSEMAX;
		if (!mat) mat = transform.FindChild (GLASSMODELNAME).renderer.material;
	}
	
	/// <summary>
	/// Sets the color of the lamp.
	/// </summary>
	/// <param name='c'>
	/// The new color.
	/// </param>
	public override void SetColor(Color c){
		// SetColor can be called before Start, so the light and material are looked up here if
		// still unset.
		if (!light) light = transform.FindChild(LIGHTNAME).light;
		if (!mat) mat = transform.FindChild (GLASSMODELNAME).renderer.material;
		light.color = c;
		Color newColor = c;
		// The light takes the colour as given; the glass gets it at half alpha.
		newColor.a = 0.5f;
		mat.color = newColor;
	}
	
	/// <summary>
	/// Starts the pulsing effect.
	/// </summary>
	public override void Activate()
	{
		Pulsing = true;
	}
	
	/// <summary>
	/// Stops the pulsing effect.
	/// </summary>
	public override void Deactivate()
	{
		Pulsing = false;
		light.intensity = PULSEMAX;
	}
	
	/// <summary>
	/// Toggles between activate and deactivate.
	/// </summary>
	public override void Toggle()
	{
		if (Pulsing) {
			Deactivate();
		} else {
			Activate();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Pulsing)
		{
			// Intensity ramps from 0 to 8 at 7 per second, then wraps back near 0. This gives a
			// sawtooth of about 1.14 s.
			light.intensity = (light.intensity + (PULSESPEED * Time.deltaTime)) % PULSEMAX;
		}
	}
}

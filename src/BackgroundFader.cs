/*
 * Fades this object's GUITexture alpha each frame toward 0.2 while Visible is true and toward 0
 * otherwise.
 */
using UnityEngine;

public class BackgroundFader : MonoBehaviour
{
	const float FADESPEED = 8.0f;
	const float ALPHAWHENSHOWN = 0.2f;
	const float ALPHAWHENHIDDEN = 0.0f;
	private GUITexture guiTexture;
	public bool Visible = false;

	void Start()
	{
		this.guiTexture = GetComponent<GUITexture>();
		transform.position = Vector3.zero;
	}

	// Update is called once per frame
	void Update()
	{
		Color color = this.guiTexture.color;
		// The lerp factor is 8 times the frame time, so at 60 fps about 13% of the remaining gap
		// closes each frame, giving an easing fade rather than a fixed-rate one.
		color.a = Mathf.Lerp(color.a, Visible == true ? ALPHAWHENSHOWN : ALPHAWHENHIDDEN, FADESPEED * Time.deltaTime);
		
		this.guiTexture.color = color;
	}
}

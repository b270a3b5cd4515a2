/*
 * Scrolls a GUITexture vertically from a fixed starting offset at scrollingSpeed pixels per
 * second, then loads the Start scene once its yMin passes 300.
 */
using UnityEngine;

public class ScrollingText : MonoBehaviour {
	
	public float scrollingSpeed;	
	
	void Start () {
	
	    guiTexture.pixelInset = new Rect(guiTexture.pixelInset.xMin, -1334.617f, guiTexture.pixelInset.width, guiTexture.pixelInset.height);
	}
	
	// Update is called once per frames
	void Update () {
		guiTexture.pixelInset = new Rect(guiTexture.pixelInset.xMin, guiTexture.pixelInset.yMin + scrollingSpeed * Time.deltaTime, guiTexture.pixelInset.width, guiTexture.pixelInset.height);
		if (guiTexture.pixelInset.yMin > (300.00f))
		{
			
			Application.LoadLevel("Start");
		}
	}
}

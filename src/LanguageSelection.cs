/*
 * Releasing the mouse over this object stores its language in Progress and loads the Start scene.
 */
using UnityEngine;

public class LanguageSelection : MonoBehaviour {

	public Progress.Language lang;

	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnMouseDown(){

	}

	void OnMouseUp() {
		Progress.Instance().SetLanguage(lang);
		Application.LoadLevel("Start");
	}
}

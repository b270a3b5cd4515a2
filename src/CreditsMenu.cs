/*
 * Any key press leaves the credits for scene index 1; pressing J also erases all PlayerPrefs
 * first.
 */
using UnityEngine;

public class CreditsMenu : MonoBehaviour {

	void Update () 
    {
        if (Input.GetKeyDown("j"))
        {
            PlayerPrefs.DeleteAll();
        }
	    if (Input.anyKeyDown)
	    {
	        Application.LoadLevel(1);
	    }
	}
}

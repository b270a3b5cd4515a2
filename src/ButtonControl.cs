using UnityEngine;

/**
 * 
 * This class will control whatever requires a button to manipulate. Essentially a base class for the functions.
 * 
 * */

public class ButtonControl : MonoBehaviour {


	/// <summary>
	/// Explicit values are stored in serialized Manipulations arrays; reordering changes existing
	/// scenes.
	/// </summary>
	public enum Action { Toggle = 0, Activate = 1, Deactivate = 2, DoNothing = 3};

	/// <summary>
	/// Empty defaults so subclasses override only the actions they support.
	/// </summary>
	public virtual void Toggle(){}
	public virtual void Activate(){}
	public virtual void Deactivate(){}
	public virtual void SetColor(Color c){}
}

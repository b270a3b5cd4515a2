/*
 * Marks the explode state as an ability and finds the Explode component among its children.
 */
using UnityEngine;

public class BlendimalStateExplode : BlendimalState 
{
	private const string WAITANIMATION	 = "Dance";

	private Explode explodeAbility;

	
	public override void Start()
	{
		base.Start();
		isAbility = true;
		explodeAbility = GetComponentInChildren<Explode>();
	}
}

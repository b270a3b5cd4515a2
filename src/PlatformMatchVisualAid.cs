using UnityEngine;


/// <summary>
/// When applied to a platform, this script draws two spheres in the scene view, at points that one can move a <see cref="MovingObject"/>'s waypoints to,
/// in order to create a smooth transition between moving objects that aren't the same length.
/// </summary>
public class PlatformMatchVisualAid : MonoBehaviour {
	
	/// <summary>
	/// The first point to match up with.
	/// </summary>
	public Vector2 Point1;
	
	/// <summary>
	/// The color of the first gizmo sphere.
	/// </summary>
	public Color Point1Color;
	
	/// <summary>
	/// The second point to match up with.
	/// </summary>
	public Vector2 Point2;
	
	/// <summary>
	/// The color of the second gizmo sphere.
	/// </summary>
	public Color Point2Color;
	
	/// <summary>
	/// If true, the gizmos will draw even when the platform is not being viewed.
	/// </summary>
	public bool AlwaysDrawGizmos;
	
	void OnDrawGizmos()
	{
		// Otherwise the spheres appear only while the platform is selected.
		if (AlwaysDrawGizmos) OnDrawGizmosSelected();
	}
	
	void OnDrawGizmosSelected()
	{
		// The points are 2D and z becomes 0, so the spheres lie at the platform's depth.
		Vector3 p1 = (Vector3) Point1;
		Vector3 p2 = (Vector3) Point2;
		// Offsets follow the platform's own localScale, so Point (1, 0) on a platform scaled 4 in
		// x lands 4 units right. Rotation and parent scale are not applied.
		p1.Scale(transform.localScale);
		p2.Scale(transform.localScale);
		
		Gizmos.color = Point1Color;
		Gizmos.DrawSphere(transform.position + p1,0.5f);
		Gizmos.color = Point2Color;
		Gizmos.DrawSphere(transform.position + p2,0.5f);	
	}
}

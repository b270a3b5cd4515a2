using UnityEngine;

/// <summary>
/// Defines a circularly-moving object, controllable by a <see cref="ButtonControl"/>.
/// </summary>
public class MovingObjectCircle : ButtonControl {
	
	/// <summary>
	/// The center of the circular path.
	/// </summary>
	public Vector3 PathCenter;
	
	/// <summary>
	/// The radius of the circular path.
	/// </summary>
	public float PathRadius;
	
	/// <summary>
	/// The speed the object will move.
	/// </summary>
	public float Speed;
	
	/// <summary>
	/// Defines if the object is moving or stopped.
	/// </summary>
	public bool Stopped;
	
	/// <summary>
	/// The color the gizmo marker will be.
	/// </summary>
	public Color GizmoColor;
	
	/// <summary>
	/// Represents the position on the circle the object is currently at.
	/// </summary>
	public float positionOnPath;
	
	
	/// <summary>
	/// Starts the circular movement.
	/// </summary>
	public override void Activate()
	{
		Stopped = false;
	}
	
	/// <summary>
	/// stops the circular movement.
	/// </summary>
	public override void Deactivate()
	{
		Stopped = true;
	}
	
	/// <summary>
	/// Toggles between activating and deactivating.
	/// </summary>
	public override void Toggle()
	{
		Stopped = !Stopped;
	}
	
	/// <summary>
	/// Sets the target color.
	/// </summary>
	/// <param name='c'>
	/// The new color.
	/// </param>
	public override void SetColor(Color c){
		renderer.material.color = c;
	}
	
	void Update()
	{
		if (!Stopped)
			positionOnPath += Time.deltaTime * Speed;
		// Position is written every frame, even when stopped, so any other movement of this object
		// is overwritten.
		transform.position = circle(positionOnPath, PathCenter, PathRadius);
	}
	
	/// <summary>
	/// Returns the point at which the object should be at after a certain time.
	/// </summary>
	/// <returns>
	/// The target position.
	/// </returns>
	/// <param name='t'>
	/// The positional variable.
	/// </param>
	/// <param name='center'>
	/// The center of the circular path.
	/// </param>
	/// <param name='radius'>
	/// The radius of the circular path.
	/// </param>
	private Vector3 circle(float t, Vector3 center, float radius)
	{
		// The circle lies in the XY plane at the center's z, because the offset vector has z 0.
		// For t 0 and radius 2 the point is center + (2, 0, 0).
		return center + new Vector3(Mathf.Cos(t), Mathf.Sin(t)) * radius;
	}
	
	/// <summary>
	/// Draws gizmos in the Scene view that show the circular path.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = GizmoColor;

        Vector3 p1 = circle(0, PathCenter, PathRadius);
		// Steps of 0.1 rad give about 63 segments. The bound of 2π + dt lets the last segment
		// reach or pass angle 0, so the drawn loop closes.
		float dt = 0.1f;
		for (float t = dt; t < 2 * Mathf.PI + dt; t += dt)
		{
			
			Vector3 p2 = circle(t, PathCenter,PathRadius);
			Gizmos.DrawLine(p1,p2);
			p1 = p2;
		}
		// Marks the object's current place on the path.
		Gizmos.DrawSphere(circle(positionOnPath,PathCenter,PathRadius),1f);
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Defines a moving object with waypoints and pauses, which can be toggled on and off by a <see cref="ButtonControl"/> control.
/// </summary>
public class MovingObject : ButtonControl {
	
	/// <summary>
	/// Set of waypoints that the object will move toward sequentially.
	/// </summary>
	public Vector3[] Positions;
	
	/// <summary>
	/// Set of pauses that the object will pause for each point that is reaches, in the same order as the positions.
	/// </summary>
	public float[] Pauses;
	
	/// <summary>
	/// Object's movement speed.
	/// </summary>
	public float Speed;
	
	/// <summary>
	/// Defines if the object is stopped.
	/// </summary>
	public bool Stopped;
	
	/// <summary>
	/// Defines if the object will stop when it reaches a waypoint.
	/// </summary>
	public bool StopAtPoints;
	
	/// <summary>
	/// The color that the gizmo positional markers will be.
	/// </summary>
	public Color GizmoColor;
	
	private Rigidbody body;
	private int currentTarget;
	private bool paused;
	
	// Use this for initialization
	void Start () {
		body = rigidbody;
		// Pauses is read with the same index as Positions, so it must be at least as long. A
		// mismatch is only logged.
		if (Positions.Length != Pauses.Length)
		{
			Debug.LogError("You must specify the same number of positions and pauses for the moving object.");
		}
		currentTarget = 0;
		
		// Convert the positions to absolute positions
		for (int i = 0; i < Positions.Length; i++)
		{
			// Positions are authored as offsets from the start position and become world positions
			// here, once. OnDrawGizmos relies on this during play.
			Positions[i] += transform.position;
		}
		
		paused = false;
	}
	
	/// <summary>
	/// Starts the object moving.
	/// </summary>
	public override void Activate()
	{
		Stopped = false;
	}
	
	/// <summary>
	/// Stops the object moving.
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
	
	#region Moving code
	void FixedUpdate()
	{
		if (!Stopped && !paused)
		{
			Vector3 delta = Positions[currentTarget] - transform.position;
			float distance;
			// Squared values avoid a square root. In FixedUpdate deltaTime is the fixed step, so
			// Speed 5 at 0.02 s moves 0.1 per step, or the exact remaining distance if the target
			// is closer.
			if (Speed * Speed * Time.deltaTime * Time.deltaTime < delta.sqrMagnitude) {
				distance = Speed * Time.deltaTime;	
			}
			else
			{
				distance = delta.magnitude;
			}
			body.MovePosition(body.position + delta.normalized * distance);
			
			// Arrival counts from within 0.1 units.
			if (Vector3.Distance(transform.position, Positions[currentTarget]) < 0.1f)
			{
				// Target has been reached
				if (!StopAtPoints)
				{
					paused = true;
					StartCoroutine(waitThenStart(Pauses[currentTarget]));
				}
				else
				{
					// The object stays stopped until Activate or Toggle restarts it.
					Stopped = true;
				}
				currentTarget = (currentTarget + 1) % Positions.Length;
			}
		}
	}
	
	IEnumerator waitThenStart(float waitduration)
	{
		yield return new WaitForSeconds(waitduration);
		// Only paused is cleared; if Stopped was set during the wait, motion stays off.
		paused = false;
	}
	#endregion
	
	/// <summary>
	/// Draws gizmos showing the waypoints in Scene view.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = GizmoColor;
		foreach (Vector3 p in Positions)
		{
			if (Application.isPlaying)
				Gizmos.DrawSphere(p, 1f);	
			else
				Gizmos.DrawSphere(transform.position + p, 1f);	
		}
	}
}

using UnityEngine;

/// <summary>
/// Customizable grid snapping script.
/// </summary>
public class SnapToGrid : MonoBehaviour {
	// Set color that the gizmos will draw in.
	public bool alwaysDrawGrid = false;
	public Color gridColor = Color.white;
	public float gridGizmosSize = 0.2f;
	public Color origoColor = Color.yellow;
	public float origoGizmoSize = 0.4f;
	public Color currentPointColor = Color.green;
	public float currentPointGizmoSize = 0.4f;
	
	// The origo for the grid spawning, default <0,0,0>
	public Vector3 origo = Vector3.zero;

	// Size of every tile in each direction.
	// If any dimensions are 0, it will be assumed that there is no grid in that dimension.
	public Vector3 tileSize = Vector3.one;
	
	// How big our debug grid will be drawn in the editor.
	// Value 0: grid will only be as large as required to show the snap target.
	// Value 1: grid will span one size in one dimension from snap target.
	// Value 2: ...
	// Value 3: ...
	// TIP: Raise this value a bit to examine how the grid will work while editing!
	public int drawnGridRadius = 3;
	

	/// <summary>
	/// Snaps this object to the nearest grid point.
	/// </summary>
	public void Snap()
	{
		transform.position = gridPoint(transform.position);
	}
	
	
	/// <summary>
	/// Finds the nearest grid point for a point p.
	/// </summary>
	/// <returns>
	/// The nearest grid point.
	/// </returns>
	/// <param name='p'>
	/// The point to find the nearest grid point to.
	/// </param>
	Vector3 gridPoint(Vector3 p)
	{
		// Snapping is relative to origo, so grid points lie at origo + n × tileSize on each axis.
		Vector3 pointRelativeToOrigo = p - origo;
		float x, y, z;
		
		// If tileSize is 0, we don't want to divide anything by it
		if (tileSize.x == 0) { 
			// A zero tile size pins that axis to origo rather than leaving it unchanged.
			x = origo.x;
		} else {
			// C# % keeps the sign of the dividend, so rem lies in (-tile, tile) and the branches
			// round to the nearest grid line on either side. With origo 0 and tile 1, 2.7 gives
			// rem 0.7 and snaps to 3, and -2.7 snaps to -3. Exactly 2.5 fails the strict test and
			// snaps to 2.
			float rem = pointRelativeToOrigo.x % tileSize.x;
			if (rem > 0.5f * tileSize.x) {
				// Move positively in the x axis
				x = p.x - rem + tileSize.x;
			}
			else if (rem < -0.5f * tileSize.x) {
				// Move negatively in the x axis
				x = p.x - rem - tileSize.x;
			}
			else
			{
				// Move to the grid point at the remainder
				x = p.x - rem;
			}
		}
		
		if (tileSize.y == 0) { 
			y = origo.y;
		} else {
			float rem = pointRelativeToOrigo.y % tileSize.y;
			if (rem > 0.5f * tileSize.y) {
				// Move positively in the y axis
				y = p.y - rem + tileSize.y;
			}
			else if (rem < -0.5f * tileSize.y) {
				// Move negatively in the y axis
				y = p.y - rem - tileSize.y;
			}
			else
			{
				// Move to the grid point at the remainder
				y = p.y - rem;
			}
		}
		
		if (tileSize.z == 0) { 
			z = origo.z;
		} else {
			float rem = pointRelativeToOrigo.z % tileSize.z;
			if (rem > 0.5f * tileSize.z) {
				// Move positively in the z axis
				z = p.z - rem + tileSize.z;
			}
			else if (rem < -0.5f * tileSize.z) {
				// Move negatively in the z axis
				z = p.z - rem - tileSize.z;
			}
			else
			{
				// Move to the grid point at the remainder
				z = p.z - rem;
			}
		}
		
		return new Vector3(x,y,z);
	}
	
	
	void OnDrawGizmosSelected()
	{
		Vector3 gp = gridPoint(transform.position);
		Gizmos.color = gridColor;
		// This draws (2r+1)³ points each repaint, 343 at the default radius 3.
		for (int x = -drawnGridRadius; x <= drawnGridRadius; x++){
			for (int y = -drawnGridRadius; y <= drawnGridRadius; y++){
				for (int z = -drawnGridRadius; z <= drawnGridRadius; z++){
					// On an axis with zero tile size, all offsets along it collapse onto the same
					// point.
					drawPointGizmo(gp + new Vector3(tileSize.x*x, tileSize.y*y, tileSize.z*z), gridGizmosSize);		
				}	
			}
		}
		Gizmos.color = currentPointColor;
		drawPointGizmo(gp, currentPointGizmoSize);
		// The snap target and the current position share currentPointColor; they coincide once
		// snapped.
		Gizmos.color = currentPointColor;
		drawPointGizmo(transform.position, currentPointGizmoSize);
		Gizmos.color = origoColor;
		drawPointGizmo(origo, origoGizmoSize);
	}
	
	void OnDrawGizmos()
	{
		if (alwaysDrawGrid) OnDrawGizmosSelected();	
	}
	
	void drawPointGizmo(Vector3 p, float size)
	{
		// An axis without a grid gets no tick line, so a 2D grid draws crosses.
		if (tileSize.x != 0)
			Gizmos.DrawLine(p + Vector3.left * size / 2, p + Vector3.right * size / 2);	
		if (tileSize.y != 0)
			Gizmos.DrawLine(p + Vector3.up * size / 2, p + Vector3.down * size / 2);	
		if (tileSize.z != 0)
			Gizmos.DrawLine(p + Vector3.forward * size / 2, p + Vector3.back * size / 2);	
	}
	
	
}

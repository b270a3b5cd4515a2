using UnityEngine;

//A path for an object to transverse along.

public class BezierPath : MonoBehaviour {
	public Vector3[] Points;

	public float Speed = 4;
	
	public float PointsGizmoSize = 1;
	
	public Color PointsGizmoColor = Color.yellow;
	
	/// <summary>
	/// Fed to a sine, so the object swings back and forth between the first and last point instead
	/// of looping; e.g. 0 maps to the curve's middle.
	/// </summary>
	public float positionOnPath = 0; //Where the blendimal is on the path, same input as SIN function

	public bool stopped; //Used when e.g. doing something.

	
	void Update () {
		if (!stopped)
		{
			positionOnPath += (Time.deltaTime * Speed);
			// Maps sine output from -1..1 onto the curve parameter 0..1.
			float p = (0.5f * (Mathf.Sin(positionOnPath) + 1));
			transform.position = bezier(p, Points);
		}
		
	}

	private Vector3 bezier(float t, Vector3[] points)
	{
		Vector3 b = Vector3.zero;
		// Degree n is one less than the point count; every control point weights the curve through
		// the Bernstein polynomial.
		int n = Points.Length - 1;
		for (int k = 0; k <= n; k++)
		{
			b += binom(n, k) * Mathf.Pow((1-t), n-k) * Mathf.Pow(t, k) * Points[k];
		}
		return b;
	}

	/// <summary>
	/// Recursive Pascal's triangle; cost grows quickly with n, so keep point counts small.
	/// </summary>
	private int binom(int n, int k) //Math helper for calculating Bezier curves.
	{
		if (k == 0 || k == n)
			return 1;
		if (n == 0 || k > n)
			return 0;
		return binom(n-1, k-1) + binom(n-1, k);
	}

	private void OnDrawGizmos ()
	{
		Gizmos.color = PointsGizmoColor;
		
		foreach(Vector3 p in Points)
		{
			Gizmos.DrawSphere(p, PointsGizmoSize);
		}

		float stepValue = 0.05f;

		if (Points.Length > 0)
		{
			// Draws the curve as 20 line segments in the editor.
			for (float t = 0; t < 1; t += stepValue)
				Gizmos.DrawLine(bezier(t, Points), bezier(t + stepValue, Points));
		}
	}
}

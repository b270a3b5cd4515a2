/*
 * Plays a named clip once on the first child Animation when Animate is called, and marks its
 * position with a small editor sphere.
 */
using UnityEngine;

public class BlenderExit : MonoBehaviour {

	private static string ANIMATIONNAME = "PoopTube.com";

	private Animation anim;
	public Color GizmoColor = Color.blue;

	// Use this for initialization
	void Start () {
		anim = GetComponentInChildren<Animation>();
		anim.wrapMode = WrapMode.Once; //play only once.
	}
	
	public void Animate()
	{
		anim.Play(ANIMATIONNAME);
	}
	void OnDrawGizmos()
	{
		Gizmos.color = GizmoColor;
		Gizmos.DrawSphere(transform.position, 0.1f);
	}
}

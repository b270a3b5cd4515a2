/*
 * Draws this object's collider bounds as a wire box in GizmoColor, even when unselected, while
 * AlwaysDrawCollider is set.
 */
using UnityEngine;

public class BoxColliderDraw : MonoBehaviour {
    public Color GizmoColor;
    public bool AlwaysDrawCollider;
    private void OnDrawGizmos()
    {
        if (AlwaysDrawCollider)
        {
            Gizmos.color = GizmoColor;
            Gizmos.DrawWireCube(collider.bounds.center, collider.bounds.size);
        }
    }
}

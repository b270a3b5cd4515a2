/*
 * Builds four box colliders around a rectangle of the given size centred on this object, one child
 * per edge, and draws that rectangle as a wire gizmo. Because size is a Vector2, the gizmo box has
 * zero depth.
 */
using UnityEngine;

public class LevelBorders : MonoBehaviour
{
    public Vector2 size = new Vector2(30, 30);
    public Color color = Color.magenta;
    
    void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawWireCube(transform.position, size);
    }
    
    void Start()
    {
        //top, bottom, left, right
        GameObject g = new GameObject();
        g.AddComponent<BoxCollider>();
        BoxCollider b = g.GetComponent<BoxCollider>();
        // Each box is 2 units thick, with its centre pushed 1 unit outward, so its inner face lies
        // on the edge. With size.y 30, the top box spans y+15 to y+17 relative to this object.
        b.center = Vector3.up;
        b.size = new Vector3(size.x, 2, 2);
        g.transform.position = transform.position + Vector3.up * size.y / 2;
        // Parenting after positioning keeps the world position, and the borders then move with
        // this object.
        g.transform.parent = transform;
        
        g = new GameObject();
        g.AddComponent<BoxCollider>();
        b = g.GetComponent<BoxCollider>();
        b.center = Vector3.down;
        b.size = new Vector3(size.x, 2, 2);
        g.transform.position = transform.position + Vector3.down * size.y / 2;
        g.transform.parent = transform;
        
        g = new GameObject();
        g.AddComponent<BoxCollider>();
        b = g.GetComponent<BoxCollider>();
        b.center = Vector3.left;
        b.size = new Vector3(2, size.y, 2);
        g.transform.position = transform.position + Vector3.left * size.x / 2;
        g.transform.parent = transform;
        
        g = new GameObject();
        g.AddComponent<BoxCollider>();
        b = g.GetComponent<BoxCollider>();
        b.center = Vector3.right;
        b.size = new Vector3(2, size.y, 2);
        g.transform.position = transform.position + Vector3.right * size.x / 2;
        g.transform.parent = transform;
    }
}

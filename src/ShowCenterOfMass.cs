/*
 * When selected in the editor, draws a red sphere at the rigidbody's world centre of mass and a
 * green one at the renderer's bounds centre, each only if that component exists.
 */
using UnityEngine;

public class ShowCenterOfMass : MonoBehaviour {
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;

        if (GetComponent<Rigidbody>())
        {
            Vector3 pos = GetComponent<Rigidbody>().worldCenterOfMass;
            Gizmos.DrawSphere(pos, .25f);
        }

        if (GetComponent<Renderer>())
        {
            Gizmos.color = Color.green;
            Vector3 pos = GetComponent<Renderer>().bounds.center;
            Gizmos.DrawSphere(pos, .25f);
        }
    }
}

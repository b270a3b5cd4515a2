/*
 * Hides the system cursor and draws a texture at the mouse position plus a fixed offset on each
 * GUI pass.
 */
using UnityEngine;

public class Cursor : MonoBehaviour
{
    private static Vector2 offSet = new Vector2(-10, 3);
    public Texture texture;

    void Start()
    {
        Screen.showCursor = false;
    }

    void OnGUI()
    {
        Vector2 pos = Input.mousePosition + (Vector3)offSet;
        // Mouse coordinates start at the bottom left and GUI rects start at the top left, hence
        // the flip. On a screen 600 high, a mouse at (100,50) draws at (90,547).
        Rect rect = new Rect(pos.x, Screen.height - pos.y, texture.width, texture.height);
        GUI.DrawTexture(rect, texture);
    }
}

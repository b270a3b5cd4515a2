using UnityEngine;

/// <summary>
/// Draws numbers on the GUI; its methods are called from OnGUI.
/// </summary>
public class NumberDisplayer {
    /// <summary>
    /// GUI offset of a number from the point it labels; y counts down, so the number sits below it.
    /// </summary>
    public const int GUINUMBEROFFSET_X = -8;
    public const int GUINUMBEROFFSET_Y = 20;
    private const int DIGITWIDTH = 16;
    private const int DIGITHEIGHT = 24;

    private static NumberDisplayer instance;

    public static NumberDisplayer Instance() {
        if (instance == null) {
            instance = new NumberDisplayer();
        }
        return instance;
    }

    /// <summary>
    /// Draws the number with its top left corner at the GUI point.
    /// </summary>
    public void DisplayInt(int number, Vector2 position) {
        string text = number.ToString();
        GUI.Label(new Rect(position.x, position.y, DIGITWIDTH * text.Length, DIGITHEIGHT), text);
    }

    /// <summary>
    /// Draws the time as minutes:seconds with its right edge at the GUI point.
    /// </summary>
    public void DisplayTimeInGameRight(float seconds, Vector2 position) {
        int wholeSeconds = (int)seconds;
        string text = (wholeSeconds / 60) + ":" + (wholeSeconds % 60).ToString("00");
        float width = DIGITWIDTH * text.Length;
        GUI.Label(new Rect(position.x - width, position.y, width, DIGITHEIGHT), text);
    }
}

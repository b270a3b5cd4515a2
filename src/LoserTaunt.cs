using UnityEngine;

/// <summary>
/// Shows the taunt once the level can no longer be finished: fewer animals are left than the
/// blender needs and no blendimal is alive. Blender and the blendimal keep the counts up to date.
/// </summary>
public class LoserTaunt : MonoBehaviour {
    public static LoserTaunt Instance;

    public Texture taunt;
    public int blenderSize;
    public int baseAnimalsLeft;
    public bool blendimalAlive;

    void Awake() {
        Instance = this;
    }

    void OnGUI() {
        if (baseAnimalsLeft < blenderSize && !blendimalAlive) {
            GUI.DrawTexture(new Rect((Screen.width - taunt.width) / 2, (Screen.height - taunt.height) / 2, taunt.width, taunt.height), taunt);
        }
    }
}

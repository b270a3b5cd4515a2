/*
 * Shows the fill level by swapping textures. SetDisplay picks textures[max - 1][current], so max
 * must be 1 to 4 and each array needs max + 1 entries.
 */
using UnityEngine;

public class BlenderDisplay : MonoBehaviour {

    private Material mat;

    public Texture[] texturesForBlenderSize1;
    public Texture[] texturesForBlenderSize2;
    public Texture[] texturesForBlenderSize3;
    public Texture[] texturesForBlenderSize4;
    public Texture[][] textures;
    // Use this for initialization
	void Start () {
	    textures = new Texture[4][];
        textures [0] = texturesForBlenderSize1;
        textures [1] = texturesForBlenderSize2;
        textures [2] = texturesForBlenderSize3;
        textures [3] = texturesForBlenderSize4;

	    mat = renderer.material;
	}

    public void SetDisplay(int current, int max) {
        // For example, max 2 and current 1 selects texturesForBlenderSize2[1].
        mat.mainTexture = textures [max - 1] [current];
    }
}

using UnityEngine;

/// <summary>
/// Lays out two flags with a caption each, all positioned as percentages of the screen so the
/// layout scales with resolution.
/// </summary>
public class languageSelecten : MonoBehaviour {

	//GUI -textures, omsÃ¦ttes i inspector - settinger
	public GUITexture dk;
	public GUITexture en;
	public GUITexture dkTekst;
	public GUITexture enTekst;
	
	//DK -settings
	public float leftPerc;//hvor den henført skÃ¦rm venstrekant placeres
	public float topPerc;//hvor den henført skÃ¦rm toppen placeres
	public float widthPerc; //billedets bredde henført skÃ¦rm bredden
	

	// Use this for initialization
	void Start () {
		
	
		//DK
		
		//1: SETTING THE FLAG
			//info flag
			leftPerc = 15f;
			topPerc = 40f;
			widthPerc = 30f;

			//calculertor
			float leftPixel = Screen.width * leftPerc/100;
			float topPixel = Screen.height * topPerc/100;
			float widthPixel = Screen.width * widthPerc/100;
			// Height keeps the texture's aspect ratio; e.g. a 200x100 flag at 30% of a 1000 px
			// screen gets 300 px wide and 150 px high.
			float heightPixel = ((float)dk.texture.height/(float)dk.texture.width)*widthPixel;

			//settings
			dk.pixelInset = new Rect(leftPixel,topPixel,widthPixel,heightPixel);

		//2: SETTING THE TEXT - DK

			//info text
			leftPerc = 18f;
			topPerc = 27f;
			widthPerc = 20f;
		
			//calculertor
			leftPixel = Screen.width * leftPerc/100;
			topPixel = Screen.height * topPerc/100;
			widthPixel = Screen.width * widthPerc/100;
			heightPixel = ((float)dkTekst.texture.height/(float)dkTekst.texture.width)*widthPixel;
			
			//settings
			dkTekst.pixelInset = new Rect(leftPixel,topPixel,widthPixel,heightPixel);

	//EN

		
	//1: SETTING THE FLAG

			//info flag
			leftPerc = 55f;
			topPerc = 40f;
			widthPerc = 30f;
			
			//calculertor
			leftPixel = Screen.width * leftPerc/100;
			topPixel = Screen.height * topPerc/100;
			widthPixel = Screen.width * widthPerc/100;
			heightPixel = ((float)en.texture.height/(float)en.texture.width)*widthPixel;

			//settings
			en.pixelInset = new Rect(leftPixel,topPixel,widthPixel,heightPixel);
		
		 	//2: SETTING THE TEXT - EN

			//info text
			leftPerc = 60f;
			topPerc = 27f;
			widthPerc = 20f;

			//calculertor
			leftPixel = Screen.width * leftPerc/100;
			topPixel = Screen.height * topPerc/100;
			widthPixel = Screen.width * widthPerc/100;
			heightPixel = ((float)enTekst.texture.height/(float)enTekst.texture.width)*widthPixel;
			
			//settings
			enTekst.pixelInset = new Rect(leftPixel,topPixel,widthPixel,heightPixel);
		
	}
}

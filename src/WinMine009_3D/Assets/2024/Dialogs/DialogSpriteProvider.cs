/*
 * Cuts one shared texture into sliced and plain UI sprites for dialogs and stores them in static
 * fields, so any code can fetch them through the static getters without a reference to this
 * component. Awake builds every sprite, so the getters return arrays of null, or null, until an
 * instance has woken. A later instance's Awake replaces the shared sprites with ones cut from its
 * own texture.
 */
using UnityEngine;

public class DialogSpriteProvider : MonoBehaviour
{
	public Texture2D itsBaseTexture;


	/// <summary>
	/// Arrays are created once at class load, so callers receive the same array objects that Awake
	/// later fills.
	/// </summary>
	private static Sprite[] itsButtons = new Sprite[8];
	private static Sprite[] itsTabLabel = new Sprite[4];
	private static Sprite[] itsSlider = new Sprite[3];
	private static Sprite[] itsToggle = new Sprite[2];
	private static Sprite[] itsUiLabel = new Sprite[2];
	private static Sprite[] itsFrame = new Sprite[2];
	private static Sprite  itsTabLine;
	private static Sprite  itsPlane;

	private	void Awake()
	{
		Vector2 thePivot = new Vector2(0.5f, 0.5f);
		// At 200 pixels per unit, a 60-pixel cell is 0.3 world units wide.
		float   theUnit  = 200.0f;

		SpriteMeshType theMeshType = SpriteMeshType.FullRect;

		// Nine-slice borders in pixels, left, bottom, right and top, so these sprites' edges keep
		// their size when stretched.
		Vector4 theBorder12 = new Vector4(16, 16, 16, 16);
		Vector4 theBorder6 = new Vector4(9, 9, 9, 9);

		Rect theRegion;

		// Rect origins count from the texture's bottom-left, so rows lie at y 194, 130, 66 and 2,
		// 64 pixels apart, and loop 0 is the top row. Indices 0 to 3 hold unbordered button cells
		// from x 258, and 4 to 7 hold bordered ones from x 130.
		for (int loop=0; loop < 4; loop++)
		{
			int thePosY = 194 - loop * 64;
			theRegion = new Rect(258, thePosY, 60, 60);
			itsButtons[loop + 0] = Sprite.Create(itsBaseTexture, theRegion, thePivot, theUnit, 0, theMeshType);
			theRegion = new Rect(130, thePosY, 60, 60);
			itsButtons[loop + 4] = Sprite.Create(itsBaseTexture, theRegion, thePivot, theUnit, 0, theMeshType, theBorder12);

			theRegion = new Rect(2, thePosY, 124, 60);
			itsTabLabel[loop] = Sprite.Create(itsBaseTexture, theRegion, thePivot, theUnit, 0, theMeshType);
		}

		itsSlider[0] = Sprite.Create(itsBaseTexture, new Rect(322, 42, 36, 36), thePivot, theUnit, 0, theMeshType, theBorder6);
		// Both slider slots share one sprite object.
		itsSlider[1] = itsSlider[0];
		itsSlider[2] = Sprite.Create(itsBaseTexture, new Rect(362, 42, 36, 36), thePivot, theUnit, 0, theMeshType);

		itsToggle[0] = Sprite.Create(itsBaseTexture, new Rect(324, 4, 32, 32), thePivot, theUnit, 0, theMeshType);
		itsToggle[1] = Sprite.Create(itsBaseTexture, new Rect(372, 12, 16, 16), thePivot, theUnit, 0, theMeshType);

		itsUiLabel[0] = Sprite.Create(itsBaseTexture, new Rect(322, 194, 124, 60), thePivot, theUnit, 0, theMeshType);
		itsUiLabel[1] = Sprite.Create(itsBaseTexture, new Rect(450,   2,  60, 252), thePivot, theUnit, 0, theMeshType);

		itsFrame[0] = Sprite.Create(itsBaseTexture, new Rect(194,  66, 60,  60), thePivot, theUnit, 0, theMeshType, theBorder12);
		itsFrame[1] = Sprite.Create(itsBaseTexture, new Rect(194,   2, 60,  60), thePivot, theUnit, 0, theMeshType, theBorder12);

		itsTabLine = Sprite.Create(itsBaseTexture, new Rect(194,  194, 60, 60), thePivot, theUnit, 0, theMeshType, theBorder12);

		itsPlane = Sprite.Create(itsBaseTexture, new Rect(194, 130, 60, 60), thePivot, theUnit, 0, theMeshType, theBorder12);
	}

	public static Sprite[] GetButtons() {return itsButtons;}
	public static Sprite[] GetTabLabel() {return itsTabLabel;}
	public static Sprite[] GetSlider() {return itsSlider;}
	public static Sprite[] GetToggle() {return itsToggle;}
	public static Sprite[] GetUiLabel() {return itsUiLabel;}
	public static Sprite[] GetFrame() {return itsFrame;}

	public static Sprite   GetTabLine() {return itsTabLine;}
	public static Sprite   GetPlane() {return itsPlane;}
}

/*
 * Cuts one texture into sprites in Awake and keeps them in static fields that static getters hand
 * out. Every getter therefore returns null until an instance has woken. The bowl, bean, fail mark,
 * try-count marks and title use 320 pixels per unit; the other sprites use 200. Rect values are
 * pixel positions in the base texture.
 */
using UnityEngine;

public class GameSpriteProvider : MonoBehaviour
{
	public Texture2D itsBaseTexture;

	private static Sprite[] itsUiButtons   = new Sprite[24];
	private static Sprite[] itsUiDigitsN   = new Sprite[12];
	private static Sprite[] itsUiDigitsD   = new Sprite[12];
	private static Sprite[] itsTryCount    = new Sprite[2];

	private static Sprite itsUiDotN;
	private static Sprite itsUiDotD;
	private static Sprite itsTimeOut;

	private static Sprite itsRecordFrame;
	private static Sprite itsRecordLabel;
	private static Sprite itsRecordPrev;
	private static Sprite itsRecordUp;

	private static Sprite itsBowl;
	private static Sprite itsBean;
	private static Sprite itsFail;

	private static Sprite itsTitle;

	private	void Awake()
	{
		Vector2 thePivot = new Vector2(0.5f, 0.5f);
		float   theUnit  = 320.0f;
		float   theUnit2 = 200.0f;

		SpriteMeshType theMeshType = SpriteMeshType.FullRect;

		// Applied only to the record frame, so that sprite can be stretched without scaling its
		// 16-pixel edges.
		Vector4 theBorder12 = new Vector4(16, 16, 16, 16);

		Rect theRegion;

		// The button sheet has four rows spaced 64 pixels apart, at y 194, 130, 66 and 2. Each row
		// has one 92-wide sprite at x 610 and five 60-square sprites starting at x 706. They are
		// stored at column*4+row, so the 24 slots form six columns of four.
		for (int loop1=0; loop1 < 4; loop1++)
		{
			int thePosY = 194 - loop1 * 64;
			theRegion = new Rect(610, thePosY, 92, 60);
			itsUiButtons[loop1 + 0] = Sprite.Create(itsBaseTexture, theRegion, thePivot, theUnit2, 0, theMeshType);

			for (int loop2=1; loop2 < 6; loop2++)
			{
				theRegion = new Rect((loop2-1) * 64 + 706, thePosY, 60, 60);
				// For example, row 2, column 3 goes to index 14 and is cut from x 834, y 66.
				itsUiButtons[loop2 * 4 + loop1] = Sprite.Create(itsBaseTexture, theRegion, thePivot, theUnit2, 0, theMeshType);
			}
		}

		// Two matching strips of 12 glyphs, each spaced 32 pixels apart: the N set comes from y
		// 466 and the D set from y 418.
		for (int loop=0; loop < 12; loop++)
		{
			theRegion = new Rect(322 + loop * 32, 466, 28, 44);
			itsUiDigitsN[loop] = Sprite.Create(itsBaseTexture, theRegion, thePivot, theUnit2, 0, theMeshType);

			theRegion = new Rect(322 + loop * 32, 418, 28, 44);
			itsUiDigitsD[loop] = Sprite.Create(itsBaseTexture, theRegion, thePivot, theUnit2, 0, theMeshType);
		}

		itsTryCount[0] = Sprite.Create(itsBaseTexture, new Rect(34, 482, 28, 28), thePivot, theUnit, 0, theMeshType);
		itsTryCount[1] = Sprite.Create(itsBaseTexture, new Rect(66, 482, 28, 28), thePivot, theUnit, 0, theMeshType);

		itsUiDotN = Sprite.Create(itsBaseTexture, new Rect(714, 466, 12, 12), thePivot, theUnit2, 0, theMeshType);
		itsUiDotD = Sprite.Create(itsBaseTexture, new Rect(714, 418, 12, 12), thePivot, theUnit2, 0, theMeshType);

		itsTimeOut = Sprite.Create(itsBaseTexture, new Rect(738, 466, 92, 44), thePivot, theUnit2, 0, theMeshType);

		itsRecordFrame = Sprite.Create(itsBaseTexture, new Rect(978, 466, 44, 44), thePivot, theUnit2, 0, theMeshType, theBorder12);
		itsRecordLabel = Sprite.Create(itsBaseTexture, new Rect(738, 418, 236, 44), thePivot, theUnit2, 0, theMeshType);
		itsRecordPrev  = Sprite.Create(itsBaseTexture, new Rect(978, 418, 44, 44), thePivot, theUnit2, 0, theMeshType);
		itsRecordUp    = Sprite.Create(itsBaseTexture, new Rect( 98, 482, 28, 28), thePivot, theUnit2, 0, theMeshType);

		itsBowl = Sprite.Create(itsBaseTexture, new Rect(2, 2, 316, 316), thePivot, theUnit, 0, theMeshType);
		itsBean = Sprite.Create(itsBaseTexture, new Rect(2, 482, 28, 28), thePivot, theUnit, 0, theMeshType);
		itsFail = Sprite.Create(itsBaseTexture, new Rect(2, 322, 156, 156), thePivot, theUnit, 0, theMeshType);

		itsTitle = Sprite.Create(itsBaseTexture, new Rect(162, 362, 156, 76), thePivot, theUnit, 0, theMeshType);
	}

	/// <summary>
	/// These getters return the shared arrays themselves, so any change a caller makes affects
	/// every other user.
	/// </summary>
	public static Sprite[] GetUiButtons() {return itsUiButtons;}
	public static Sprite[] GetUiDigitsN() {return itsUiDigitsN;}
	public static Sprite[] GetUiDigitsD() {return itsUiDigitsD;}
	public static Sprite[] GetTryCount() {return itsTryCount;}

	public static Sprite   GetUiDotN() {return itsUiDotN;}
	public static Sprite   GetUiDotD() {return itsUiDotD;}
	public static Sprite   GetTimeOut() {return itsTimeOut;}

	public static Sprite   GetRecordFrame() {return itsRecordFrame;}
	public static Sprite   GetRecordLabel() {return itsRecordLabel;}
	public static Sprite   GetRecordPrev() {return itsRecordPrev;}
	public static Sprite   GetRecordUp() {return itsRecordUp;}

	public static Sprite   GetBowl() {return itsBowl;}
	public static Sprite   GetBean() {return itsBean;}
	public static Sprite   GetFail() {return itsFail;}

	public static Sprite   GetTitle() {return itsTitle;}
}

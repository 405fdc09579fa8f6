/*
 * Static helpers that assign sprites from an array to the Image components of standard Unity UI
 * buttons, sliders and toggles, found by their default child names.
 */
using UnityEngine.UI;
using UnityEngine;

public class UiSpriteUtil {

  /// <summary>
  /// Needs four sprites from theOffset on: normal (also used as selected), highlighted, pressed and
  /// disabled; a shorter array throws IndexOutOfRangeException.
  /// </summary>
  public static void SetupButtonS(Transform theButton, Sprite[] theSprites, int theOffset = 0)
  {
    theButton.GetComponent<Image>().sprite = theSprites[theOffset];
    SpriteState work = new SpriteState();
    work.selectedSprite = theSprites[theOffset];
    work.highlightedSprite = theSprites[theOffset + 1];
    work.pressedSprite = theSprites[theOffset + 2];
    work.disabledSprite = theSprites[theOffset + 3];
    theButton.GetComponent<Button>().spriteState = work;
  }

  public static void SetupSliderT(Transform theSlider, Sprite[] theSprites)
  {
    theSlider.Find("Background").GetComponent<Image>().sprite = theSprites[0];
    theSlider.Find("Fill Area").Find("Fill").GetComponent<Image>().sprite = theSprites[1];
    theSlider.Find("Handle Slide Area").Find("Handle").GetComponent<Image>().sprite = theSprites[2];
  }

  public static void SetupTogglesT(Transform theGroup, Sprite[] theSprites)
  {
    // Passing true includes inactive toggles, so hidden ones get the same sprites.
    foreach (Toggle theToggle in theGroup.GetComponentsInChildren<Toggle>(true))
    {
      SetupToggleT(theToggle.transform, theSprites);
    }
  }

  public static void SetupToggleT(Transform theToggle, Sprite[] theSprites)
  {
    Transform background = theToggle.Find("Background");
    background.GetComponent<Image>().sprite = theSprites[0];
    background.Find("Checkmark").GetComponent<Image>().sprite = theSprites[1];
  }

}

/*
 * Draws an integer onto a row of digit images from a twelve-sprite table: 0 to 9 are digits, 10 is
 * the minus or bar, 11 is blank. SetValue, ResetValue and CancelValue choose a phase and fill
 * itsDigitIndex, then TransferSprites copies that onto the images. Before Awake the active flag is
 * false, so these calls only record value and phase, and Awake then draws whichever phase was
 * left. Blink runs a coroutine that alternates the number with blanks, and every setter stops it
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NumberDisplay : MonoBehaviour {
  public Sprite[] itsDigitSprites = new Sprite[12];
  public Image[]  itsDigitImages;
  /// <summary>
  /// Used only when right-aligned: the count of low digits shown even as leading zeros, so 1 shows
  /// a single 0 for the value 0.
  /// </summary>
  public int      itsDisplayZero = 1;
  public GameObject  itsDependentObject;
  public bool     itsLeftMode;

  int itsValue;
  int itsDigitLength;
  int[] itsDigitIndex = new int[10];
  int itsBlinkCount;
  bool itsActiveFlag;

  enum enumNumberDisplayPhase {  INIT,
                          NUMBER,
                          BLANK,
                          BAR
  };
  enumNumberDisplayPhase itsPhase;

  void Awake() {
    itsDigitLength = itsDigitImages.Length;
    itsActiveFlag  = true;
    switch (itsPhase) {
      case enumNumberDisplayPhase.INIT  : {
        // A fresh component is still in INIT, so it is blanked and its dependent object hidden;
        // the return skips the second transfer below.
        ResetValue();
        return;
      }
      case enumNumberDisplayPhase.NUMBER: {
        SetSprites();
        break;
      }
      case enumNumberDisplayPhase.BLANK : {
        FillSprites(11);
        break;
      }
      case enumNumberDisplayPhase.BAR   : {
        FillSprites(10);
        break;
      }
    }
    TransferSprites();
    if (itsDependentObject) {
      itsDependentObject.SetActive(true);
    }
  }

  void OnDisable() {
    // Unity stops coroutines when the object is disabled, so the number is restored and the count
    // cleared to let a later Blink start a new run.
    if (0 < itsBlinkCount) {
      StopCoroutine("BlinkSequence");
      SetSprites();
      TransferSprites();
      itsBlinkCount = 0;
    }
  }

  public void SetValue(int theValue) {
    if (0 < itsBlinkCount) {
      itsBlinkCount = 0;
      StopCoroutine("BlinkSequence");
      SetSprites();
      TransferSprites();
    }
    if (theValue != itsValue || itsPhase != enumNumberDisplayPhase.NUMBER) {
      itsValue = theValue;
      if (itsActiveFlag == true) {
        SetSprites();
        TransferSprites();
        if (itsDependentObject) {
          itsDependentObject.SetActive(true);
        }
      }
      itsPhase = enumNumberDisplayPhase.NUMBER;
    }
  }

  public void ResetValue() {
    if (0 < itsBlinkCount) {
      itsBlinkCount = 0;
      StopCoroutine("BlinkSequence");
    }
    if (itsPhase != enumNumberDisplayPhase.BLANK) {
      itsValue = 0;
      if (itsActiveFlag == true) {
        FillSprites(11);
        TransferSprites();
      }
      if (itsDependentObject) {
        itsDependentObject.SetActive(false);
      }
      itsPhase = enumNumberDisplayPhase.BLANK;
    }
  }

  public void CancelValue(int theLength = 99) {
    if (0 < itsBlinkCount) {
      itsBlinkCount = 0;
      StopCoroutine("BlinkSequence");
    }
    if (itsPhase != enumNumberDisplayPhase.BAR) {
      itsValue = 0;
      if (itsActiveFlag == true) {
        FillSprites(10, theLength);
        TransferSprites();
        if (itsDependentObject) {
          itsDependentObject.SetActive(true);
        }
      }
      itsPhase = enumNumberDisplayPhase.BAR;
    }
  }

  void SetSprites() {
    if (itsLeftMode == true) {
      SetSpritesL();
    } else {
      SetSpritesR();
    }
  }

  void SetSpritesR() {
    int value  = Mathf.Abs(itsValue);
    int digit;
    bool onZero = false;
    int sign    = (itsValue < 0) ? -1 : 0;

    // Index 0 is the ones digit. Once the value runs out past itsDisplayZero digits, the next slot
    // gets the minus and the rest get blanks, e.g. -5 on three images gives 5, minus, blank.
    for (digit = 0;
         digit < itsDigitLength;
         digit++) {
      if (value == 0 && itsDisplayZero <= digit) {
        onZero = true;
      }
      if (onZero == true) {
        if (sign < 0) {
          itsDigitIndex[digit] = 10;
          sign = 0;
        } else {
          itsDigitIndex[digit] = 11;
        }
      } else {
        itsDigitIndex[digit] = value % 10;
      }
      value /= 10;
    }
  }

  void SetSpritesL() {
    int[] wk = new int[itsDigitLength+1];
    int   stop = itsDigitLength;
    int   cnt  = 0;
    int   value = Mathf.Abs(itsValue);
    for (int i = 0; i < itsDigitLength; i++) {
      wk[i] = value % 10;
      value /= 10;
      if (value == 0) {
        stop = i + 1;
        break;
      }
    }
    if (itsValue < 0) {
      wk[stop] = 10;
      stop++;
    }
    // cnt low slots are blanked and the digits follow, ones first, e.g. 25 on four images gives
    // blank, blank, 5, 2. The value 0 gives one 0 whatever itsDisplayZero holds.
    cnt = Mathf.Max(itsDigitLength - stop, 0);
    for (int i = 0;
         i < cnt;
         i++) {
      itsDigitIndex[i] = 11;
    }
    for (int i = cnt;
         i < itsDigitLength;
         i++) {
      itsDigitIndex[i] = wk[i - cnt];
    }
  }

  void FillSprites(int theValue, int theLength = 99) {
    for (int i = 0; i < itsDigitLength; i++) {
      // The first theLength images get theValue and the rest get blanks; the default 99 fills them
      // all.
      itsDigitIndex[i] = (i < theLength) ? theValue : 11;
    }
  }

  void TransferSprites() {
    for (int i = 0; i < itsDigitLength; i++) {
      itsDigitImages[i].sprite = itsDigitSprites[itsDigitIndex[i]];
    }
  }

  public void Blink(int theBlinkCount) {
    // While a run is going only the remaining count is replaced, and no new coroutine is started.
    if (0 < itsBlinkCount) {
      itsBlinkCount = theBlinkCount;
    } else {
      itsBlinkCount = theBlinkCount;
      if (0 < itsBlinkCount) {
        StartCoroutine("BlinkSequence");
      }
    }
  }

  IEnumerator BlinkSequence() {
    // Each round shows the number for 0.3 s, blanks it for 0.2 s, then restores it, so Blink(3)
    // lasts about 1.5 s.
    while (0 < itsBlinkCount) {
      yield return new WaitForSeconds(0.3f);
      FillSprites(11);
      TransferSprites();
      yield return new WaitForSeconds(0.2f);
      SetSprites();
      TransferSprites();
      itsBlinkCount --;
    }
  }

  public void SetColor(Color theColor) {
    foreach (Image theImage in itsDigitImages) {
      theImage.color = theColor;
    }
  }

  public void SetDigitSprites(Sprite[] theSprites) {
    itsDigitSprites = theSprites;
    // An inactive display keeps its old images until the next draw.
    if (gameObject.activeInHierarchy == true) {
      TransferSprites();
    }
  }
}

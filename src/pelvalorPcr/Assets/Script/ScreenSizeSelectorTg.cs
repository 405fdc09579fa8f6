/*
 * Drives a row of window-size toggles from the current screen state. The toggles are ordered as
 * fixed sizes, then full screen, then a last display-only entry that shows an unlisted size; Awake
 * reads the fixed sizes from the toggle labels. Start polls ScreenManager every frame and rebuilds
 * the toggle state when its check count rises or full screen changes. ResizeWindow, FitWindow and
 * ResetWindow forward user actions to ScreenManager, only logging in the editor, and
 * SetOperationAvail gates all of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;


public class ScreenSizeSelectorTg : MonoBehaviour
{
  public Toggle[] itsWindowSizeToggle;
  public Button   itsFitWindowButton;
  public bool     isSelfAvail;

  public int      itsFitScale = 1;

  UiToggleSwitcher[]  itsToggleSwitcher;
  UiButtonSwitcher    itsFitButtonSwitcher;
  bool[]            itsToggleStatus;
  int               itsEntryCount;
  Text              itsUnknownText;
  Vector2Int[]      itsWindowSizeTable;
  int               itsCurrentEntry = -1;
  bool              isUnknownSize;
  bool              isOperationAvail;
  bool              isFullScreen;

  void Awake()
  {
    char[] sep = { '×', 'x' };
    itsEntryCount   = itsWindowSizeToggle.Length;
    itsToggleSwitcher = new UiToggleSwitcher[itsEntryCount];
    itsToggleStatus = new bool[itsEntryCount];
    for (int i = 0; i < itsEntryCount; i++)
    {
      itsToggleSwitcher[i] = itsWindowSizeToggle[i].GetComponent<UiToggleSwitcher>();
      itsToggleStatus[i] = false;
    }
    itsWindowSizeTable = new Vector2Int[itsEntryCount - 2];
    for (int i = 0; i < itsEntryCount - 2; i++)
    {
      // Labels must read like 1280×720 or 1280x720, since each part goes through int.Parse.
      string[] sizestr = itsWindowSizeToggle[i].transform.Find("Label").GetComponent<Text>().text.Split(sep);
      int sx = int.Parse(sizestr[0]);
      int sy = int.Parse(sizestr[1]);
      itsWindowSizeTable[i] = new Vector2Int(sx, sy);
    }
    itsUnknownText  = itsWindowSizeToggle[itsEntryCount - 1].transform.Find("Label").GetComponent<Text>();
    // The unknown-size entry starts hidden and is never made interactable: every loop below stops
    // before it.
    itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(false);
    SetInteractable(itsEntryCount - 1, false);
  }

  IEnumerator Start()
  {
    // Starting at -1 lets the first count of zero or more trigger a refresh.
    int checkcnt = -1;
    itsFitButtonSwitcher = (itsFitWindowButton) ? itsFitWindowButton.GetComponent<UiButtonSwitcher>() : null;

    SetOperationAvail(isSelfAvail);

    while (true)
    {
      int cc = ScreenManager.RefCheckCount();
      if (checkcnt < cc)
      {
        SetToggles();
        checkcnt = cc;
      }
      else if (isFullScreen != ScreenManager.RefFullScreen())
      {
        SetToggles();
      }
      yield return null;
    }
  }

  public void SetOperationAvail(bool theValue)
  {
    isOperationAvail = theValue;
    for (int i = 0; i < itsEntryCount - 1; i++)
    {
      SetInteractable(i, theValue && !itsToggleStatus[i]);
    }
    // Fitting is offered only while the window has an unlisted size and ScreenManager reports it
    // not yet fitted at itsFitScale.
    bool fitAvail = (theValue && isUnknownSize && !ScreenManager.GetFitState(itsFitScale));
    if (itsFitButtonSwitcher)
    {
      itsFitButtonSwitcher.SetInteractable(fitAvail);
    }
    else if (itsFitWindowButton)
    {
      itsFitWindowButton.interactable = fitAvail;
    }
  }

  void SetToggles()
  {
    Vector2Int size = ScreenManager.GetCurrentSize();
    isFullScreen = ScreenManager.RefFullScreen();
    int entry;
    // Full screen selects the entry before the last; otherwise a size matching a label selects
    // that entry, and any other size falls to the last entry.
    if (isFullScreen)
    {
      entry = itsEntryCount - 2;
    }
    else
    {
      entry = itsEntryCount - 1;
      for (int i = 0; i < itsEntryCount - 2; i++)
      {
        if (itsWindowSizeTable[i] == size)
        {
          entry = i;
          break;
        }
      }
    }
    itsCurrentEntry = entry;
    for (int i = 0; i < itsEntryCount - 1; i++)
    {
      itsToggleStatus[i] = (i == itsCurrentEntry);
      SetStatus(i, itsToggleStatus[i]);
      // The selected toggle is made non-interactable so it cannot be picked again.
      SetInteractable(i, (isOperationAvail && !itsToggleStatus[i]));
    }
    if (itsCurrentEntry == itsEntryCount - 1)
    {
      if (!isUnknownSize)
      {
        isUnknownSize = true;
        itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(true);
      }
      // For example, a 1000 by 700 window shows 1000×700* on the unknown entry.
      itsUnknownText.text = size[0] + "×" + size[1] + "*";
      bool fitAvail = (!ScreenManager.GetFitState(itsFitScale));
      if (itsFitButtonSwitcher)
      {
        itsFitButtonSwitcher.SetInteractable(fitAvail);
      }
      else if (itsFitWindowButton)
      {
        itsFitWindowButton.interactable = fitAvail;
      }
    }
    else
    {
      if (isUnknownSize)
      {
        isUnknownSize     = false;
        itsUnknownText.text = "";
        itsWindowSizeToggle[itsEntryCount - 1].gameObject.SetActive(false);
      }

      if (itsFitButtonSwitcher)
      {
        itsFitButtonSwitcher.SetInteractable(false);
      }
      else if (itsFitWindowButton)
      {
        itsFitWindowButton.interactable = false;
      }
    }
  }

  public void ResizeWindow(int theIndex)
  {
    // Reacts only to a toggle turning on that differs from the current entry. It is switched back
    // off at once, and the polling in Start marks the real entry once ScreenManager's check count
    // moves.
    if (isOperationAvail && itsWindowSizeToggle[theIndex].isOn && theIndex != itsCurrentEntry)
    {
      SetStatus(theIndex, false);
      if (Application.isEditor)
      {
        Debug.Log("Resize Window " + itsCurrentEntry + " to " + theIndex);
      }
      else
      {
        // Fixed sizes resize the window and the full-screen entry goes full screen at itsFitScale;
        // the last entry has no action.
        if (theIndex < itsEntryCount - 2)
        {
          ScreenManager.ResizeWindow(itsWindowSizeTable[theIndex]);
        }
        else if (theIndex == itsEntryCount - 2)
        {
          ScreenManager.FullScreenWindow(itsFitScale);
        }
      }
    }
  }

  public void FitWindow()
  {
    if (isOperationAvail)
    {
      if (Application.isEditor)
      {
        Debug.Log("FitWindow");
      }
      else
      {
        ScreenManager.FitWindow(itsFitScale);
      }
    }
  }

  public void ResetWindow()
  {
    if (isOperationAvail)
    {
      if (Application.isEditor)
      {
        Debug.Log("ResetWindow");
      }
      else
      {
        ScreenManager.ResetWindow();
      }
    }
  }

  private void SetInteractable(int theIndex, bool theValue)
  {
    // Goes through UiToggleSwitcher when the toggle has one, otherwise sets the Toggle directly.
    if (itsToggleSwitcher[theIndex])
    {
      itsToggleSwitcher[theIndex].SetInteractable(theValue);
    }
    else
    {
      itsWindowSizeToggle[theIndex].interactable = theValue;
    }
  }

  private void SetStatus(int theIndex, bool theValue)
  {
    if (itsToggleSwitcher[theIndex])
    {
      itsToggleSwitcher[theIndex].SetIsOn(theValue);
    }
    else
    {
      // Sets the state without invoking the toggle's change listeners.
      itsWindowSizeToggle[theIndex].SetIsOnWithoutNotify(theValue);
    }
  }
}

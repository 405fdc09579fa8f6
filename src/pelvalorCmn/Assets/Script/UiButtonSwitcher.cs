/*
 * Keeps a Button's interactable state and a MouseClickReceiver's target type in step, choosing
 * itsOnCursor or itsOffCursor. Components are looked up lazily, so SetInteractable works even
 * before Awake, and Awake then skips setup and keeps that choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonSwitcher : MonoBehaviour {

  public int itsOnCursor;
  public int itsOffCursor;

  Button itsButton;
  MouseClickReceiver itsMouseClickReceiver;

  void Awake()
  {
    if (!itsButton)
    {
      Setup();
      if (itsMouseClickReceiver)
      {
        itsMouseClickReceiver.itsTargetType = (itsButton.interactable) ? itsOnCursor : itsOffCursor;
      }
    }
  }

  public void SetInteractable(bool theValue)
  {
    if (!itsButton)
    {
      Setup();
    }
    itsButton.interactable = theValue;
    if (itsMouseClickReceiver)
    {
      itsMouseClickReceiver.itsTargetType = (theValue) ? itsOnCursor : itsOffCursor;
    }
  }

  public void Setup()
  {
    itsButton               = GetComponent<Button>();
    itsMouseClickReceiver   = GetComponent<MouseClickReceiver>();
  }

}

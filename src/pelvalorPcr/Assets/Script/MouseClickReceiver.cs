/*
 * Forwards mouse events on its object either to delegates registered through SetDelegate or, until
 * that is called, by SendMessage to components on the same GameObject, where a missing receiver is
 * not an error. The public flags decide which event kinds pass through, and MouseOver and MouseIn
 * return itsTargetType to their caller.
 */
using UnityEngine;
using System;

public class MouseClickReceiver : MonoBehaviour {
  public bool isEnterMessageEnable;
  public bool isStayMessageEnable;
  public bool isRightClickEnable;
  public bool isHoldMessageEnable;
  public int itsTargetType;

  private Action< int > itsMouseClickSignal;
  private Action itsMouseStaySignal;
  private Action< bool > itsMouseEnterSignal;
  private Action< int > itsMouseHoldSignal;
  /// <summary>
  /// Set once SetDelegate runs; from then on every event goes to the delegates and no messages are
  /// sent.
  /// </summary>
  private bool isUseDelegate;

  public void SetDelegate(Action< int > theMouseClickSignal,
                          Action        theMouseStaySignal,
                          Action< bool > theMouseEnterSignal,
                          Action< int > theMouseHoldSignal) {
    // A null click delegate becomes a no-op so MouseButton can call it unchecked; the other null
    // delegates instead switch off their event's flag.
    if (theMouseClickSignal == null) {
      itsMouseClickSignal = new Action< int >(DummyAction);
    } else {
      itsMouseClickSignal = theMouseClickSignal;
    }
    if (theMouseStaySignal == null) {
      isStayMessageEnable = false;
    } else {
      itsMouseStaySignal = theMouseStaySignal;
    }
    if (theMouseEnterSignal == null) {
      isEnterMessageEnable = false;
    } else {
      itsMouseEnterSignal = theMouseEnterSignal;
    }
    if (theMouseHoldSignal == null) {
      isHoldMessageEnable = false;
    } else {
      itsMouseHoldSignal = theMouseHoldSignal;
    }
    isUseDelegate = true;
  }

  public void MouseButton(int theButton) {
    // Buttons 0 and 10 always pass; any other number is dropped unless isRightClickEnable is set.
    switch (theButton) {
      case 0 : {
        break;
      }
      case 10: {
        break;
      }
      default: {
        if (isRightClickEnable == false) {
          return;
        }
        break;
      }
    }
    if (isUseDelegate == true) {
      itsMouseClickSignal(theButton);
    } else {
      SendMessage("MouseClick", theButton, SendMessageOptions.DontRequireReceiver);
    }
  }

  public int MouseOver() {
    if (isStayMessageEnable == true) {
      if (isUseDelegate == true) {
        itsMouseStaySignal();
      } else {
        SendMessage("MouseStay", SendMessageOptions.DontRequireReceiver);
      }
    }
    return itsTargetType;
  }

  public int MouseIn() {
    if (isEnterMessageEnable == true) {
      if (isUseDelegate == true) {
        itsMouseEnterSignal(true);
      } else {
        SendMessage("MouseEnter", SendMessageOptions.DontRequireReceiver);
      }
    }
    return itsTargetType;
  }

  /// <summary>
  /// Shares isEnterMessageEnable with MouseIn; with delegates, the exit reaches the same enter
  /// delegate with false.
  /// </summary>
  public void MouseOut() {
    if (isEnterMessageEnable == true) {
      if (isUseDelegate == true) {
        itsMouseEnterSignal(false);
      } else {
        SendMessage("MouseExit", SendMessageOptions.DontRequireReceiver);
      }
    }
  }

  public void MouseHold(int theButton) {
    if (isHoldMessageEnable == true) {
      if (isUseDelegate == true) {
        itsMouseHoldSignal(theButton);
      } else {
        SendMessage("MouseHold", theButton, SendMessageOptions.DontRequireReceiver);
      }
    }
  }

  public int RefTargetType() {
    return itsTargetType;
  }

  private void DummyAction(int theValue) {}
}

/*
 * Fits each camera's viewport into a centred box matching the aspect scale from ScreenManager,
 * with the camera's base rect placed inside that box. Every instance registers itself in a shared
 * static table in Awake and leaves it in OnDestroy, so ChangeAllAspect can push a new scale to all
 * live cameras, while Start applies the first scale.
 */
using UnityEngine;

public class ScreenManagerCamera : MonoBehaviour {

  /// <summary>
  /// A fixed table of ten slots, of which only the first itsInstanceCount entries are live.
  /// </summary>
  private static ScreenManagerCamera[] itsInstances = new ScreenManagerCamera[10];
  private static int itsInstanceCount = 0;

  Camera itsCamera;
  Rect   itsCameraRect;
  Rect   itsBaseRect;
  float  itsAspectScale;

  void Awake() {
    itsInstances[itsInstanceCount] = this;
    itsInstanceCount ++;
    itsCamera      = GetComponent<Camera>();
    itsCameraRect  = itsCamera.rect;
    itsBaseRect    = itsCameraRect;
  }

  void OnDestroy() {
    for (int i = 0; i < itsInstanceCount; i++) {
      if (itsInstances[i] == this) {
        itsInstanceCount --;
        // Swap-remove: the last live entry fills the freed slot, so the table stays packed but its
        // order is not kept.
        itsInstances[i] = itsInstances[itsInstanceCount];
        itsInstances[itsInstanceCount] = null;
        break;
      }
    }
  }

  void Start() {
    itsAspectScale = ScreenManager.GetAspectScale();
    ChangeAspect(itsAspectScale);
  }

  public void ChangeRect(Rect theValue) {
    itsBaseRect = theValue;
    ChangeAspect(itsAspectScale);
  }

  public static void ChangeAllAspect(float theScale) {
    if (0 < itsInstanceCount) {
      for (int i = 0; i < itsInstanceCount; i++) {
        itsInstances[i].ChangeAspect(theScale);
      }
    }
  }

  private void ChangeAspect(float theScale) {
    itsAspectScale = theScale;
    if (itsAspectScale == 1.0f) {
      itsCameraRect = itsBaseRect;
    } else {
      // Above 1 the box is narrowed and centred horizontally, e.g. 1.25 gives width 0.8 and x 0.1;
      // below 1 it is shortened and centred vertically.
      if (1.0f < itsAspectScale) {
        itsCameraRect.y = 0.0f;
        itsCameraRect.height = 1.0f;
        itsCameraRect.width = 1.0f / itsAspectScale;
        itsCameraRect.x = (1.0f - itsCameraRect.width) / 2.0f;
      } else {
        itsCameraRect.x = 0.0f;
        itsCameraRect.width = 1.0f;
        itsCameraRect.height = itsAspectScale;
        itsCameraRect.y = (1.0f - itsCameraRect.height) / 2.0f;
      }
      // The base rect is mapped into the box, e.g. base x 0.5, width 0.5 at scale 1.25 gives x 0.1
      // + 0.5 * 0.8 = 0.5 and width 0.4.
      if (itsBaseRect != new Rect(0.0f, 0.0f, 1.0f, 1.0f)) {
        itsCameraRect.x = itsCameraRect.x + (itsBaseRect.x          * itsCameraRect.width);
        itsCameraRect.y = itsCameraRect.y + (itsBaseRect.y          * itsCameraRect.height);
        itsCameraRect.width =               (itsCameraRect.width    * itsBaseRect.width);
        itsCameraRect.height =              (itsCameraRect.height   * itsBaseRect.height);
      }
    }
    itsCamera.rect = itsCameraRect;
  }
}

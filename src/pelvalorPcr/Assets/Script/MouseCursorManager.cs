/*
 * Sets the hardware cursor by index, taking the Windows texture set on a Windows player and the
 * other set elsewhere; hotspots share the same indices.
 */
using UnityEngine;

public class MouseCursorManager : MonoBehaviour {
  public Texture2D[] itsCursorM;
  public Texture2D[] itsCursorW;
  public Vector2[] itsHotspot;

  private Texture2D[] itsCursor;
  private int itsCursorCount;
  private int itsCurrentCursor = -1;
  private readonly CursorMode itsCursorMode = CursorMode.Auto;

  public void SetCursor(int theCursorIndex) {
    // The table is built on the first call, so on Windows itsCursorW must be at least as long as
    // itsCursorM.
    if (itsCursorCount == 0) {
      itsCursorCount = itsCursorM.Length;
      itsCursor      = new Texture2D[itsCursorCount];
      for (int i = 0; i < itsCursorCount; i++) {
        if (Application.platform == RuntimePlatform.WindowsPlayer) {
          itsCursor[i] = itsCursorW[i];
        } else {
          itsCursor[i] = itsCursorM[i];
        }
      }
    }
    // Starting at -1 makes the first call apply, and repeats of the same index are skipped.
    if (theCursorIndex != itsCurrentCursor) {
      itsCurrentCursor = theCursorIndex;
      Cursor.SetCursor(itsCursor[itsCurrentCursor], itsHotspot[itsCurrentCursor], itsCursorMode);
    }
  }
}

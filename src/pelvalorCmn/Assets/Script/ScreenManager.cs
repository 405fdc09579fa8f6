/*
 * Tracks the game window's size against a configured standard size and resizes the window to whole
 * multiples of that size's reduced ratio. Awake fills the shared static fields from
 * itsStandardSize, and the coroutine started in Start polls the screen and refreshes the current
 * size and aspect scale after each change, passing the scale on to ScreenManagerCamera. The static
 * resize and query methods read those same fields, so they depend on Awake having run on an
 * instance.
 */
using UnityEngine;
using System.Collections;

public class ScreenManager : MonoBehaviour {
  public Vector2Int itsStandardSize;

  private static float itsAspectScale;
  private static int itsBaseWidth;
  private static int itsBaseHeight;
  /// <summary>
  /// Standard width and height divided by their greatest common divisor, e.g. 1280x720 gives 16x9.
  /// </summary>
  private static int itsUnitWidth;
  private static int itsUnitHeight;
  private static int itsCurrentWidth;
  private static int itsCurrentHeight;
  /// <summary>
  /// Counts how many times the screen size has settled after a change; read through RefCheckCount.
  /// </summary>
  private static int itsCheckCount = 0;

  private Camera     itsCamera;
  private float      itsCurrentAspect;
  private float      itsBaseAspect;

  void Awake() {
    itsCamera = GetComponent<Camera>();
    itsBaseWidth = itsStandardSize.x;
    itsBaseHeight= itsStandardSize.y;
    // The 90 factor is also in the current aspect, so it cancels out in itsAspectScale.
    itsBaseAspect = (90.0f * itsBaseWidth / itsBaseHeight);
    // E.g. 720 and 1280: 1280%720=560, 720%560=160, 560%160=80, 160%80=0, so 80.
    int unitsize = GCM(itsBaseHeight, itsBaseWidth);
    itsUnitWidth  = itsBaseWidth  / unitsize;
    itsUnitHeight = itsBaseHeight / unitsize;
    itsCurrentWidth  = itsStandardSize.x;
    itsCurrentHeight = itsStandardSize.y;
    SetupAspect();
  }

  IEnumerator Start() {
    float theCheckInterval = 0.1f;
    float theCheckTime     = Mathf.Infinity;

    // Places this camera one depth below the main camera so the main camera draws over it.
    if (Camera.main.depth <= itsCamera.depth) {
      itsCamera.depth = Camera.main.depth - 1.0f;
      if (Application.isEditor == true) {
        Debug.Log("ScreenManager: Depth adjusted.");
      }
    }
    // A window under half the standard size in either dimension is reset to the standard windowed
    // size.
    if (Screen.width  < (itsBaseWidth / 2) ||
        Screen.height < (itsBaseHeight / 2)) {
      ResetWindow();
    }
    // Polls every 0.1 s; after a size change it polls every 0.05 s until 0.5 s pass with no
    // further change, then counts the settle and returns to the slow rate.
    while (true) {
      if (itsCurrentWidth  != Screen.width ||
          itsCurrentHeight != Screen.height) {
        itsCurrentWidth  = Screen.width;
        itsCurrentHeight = Screen.height;
        SetupAspect();
        ScreenManagerCamera.ChangeAllAspect(itsAspectScale);
        theCheckInterval = 0.05f;
        theCheckTime = Time.time + 0.5f;
      } else if (theCheckTime < Time.time) {
        itsCheckCount ++;
        theCheckInterval = 0.1f;
        theCheckTime = Mathf.Infinity;
      }
      yield return new WaitForSeconds(theCheckInterval);
    }
  }

  void SetupAspect() {
    itsCurrentAspect = 90.0f * itsCurrentWidth / itsCurrentHeight;
    itsAspectScale = itsCurrentAspect / itsBaseAspect;
    // Exact float comparison: this camera is enabled only when the window's aspect differs from
    // the standard one.
    if (itsAspectScale == 1.0f) {
      if (itsCamera) {
        itsCamera.enabled = false;
      }
    } else {
      if (itsCamera) {
        itsCamera.enabled = true;
      }
    }
  }

  public static int RefCheckCount() {
    return itsCheckCount;
  }


  public static float GetAspectScale() {
    return itsAspectScale;
  }

  public static Vector2Int GetCurrentSize() {
    return new Vector2Int(itsCurrentWidth, itsCurrentHeight);
  }

  public static bool RefFullScreen() {
    return Screen.fullScreen;
  }

  /// <summary>
  /// -1 uses the display's full resolution, 0 the standard size, any other value the largest unit
  /// multiple, rounded down to a multiple of theFitScale, that fits the display.
  /// </summary>
  public static void FullScreenWindow(int theFitScale = 0) {
    if (theFitScale == -1) {
      Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
    } else if (theFitScale == 0) {
      Screen.SetResolution(itsBaseWidth, itsBaseHeight, true);
    } else {
      int sw, sh;
      sw = Screen.currentResolution.width;
      sh = Screen.currentResolution.height;
      int fitunitsize;
      // The limiting dimension decides; e.g. a 1920x1200 display with 16x9 units and scale 2:
      // 1920/16/2=60, times 2 is 120, giving 1920x1080.
      if ((1.0f * sw / sh) / (1.0f * itsBaseWidth / itsBaseHeight) > 1.0f) {
        fitunitsize = (sh / itsUnitHeight / theFitScale) * theFitScale;
      } else {
        fitunitsize = (sw / itsUnitWidth  / theFitScale) * theFitScale;
      }
      Screen.SetResolution(itsUnitWidth * fitunitsize, itsUnitHeight * fitunitsize, true);
    }
  }

  public static void ResizeWindow(Vector2Int theValue) {
    Screen.SetResolution(theValue.x, theValue.y, false);
  }

  public static void ResetWindow() {
    Screen.SetResolution(itsBaseWidth, itsBaseHeight, false);
  }

  public static void FitWindow(int theFitScale = 1) {
    // Does nothing when the aspect matches and no scale above 1 is asked for; otherwise keeps the
    // limiting dimension, e.g. 1300x720 with 16x9 units gives 720/9=80, so 1280x720, in the
    // current full-screen state.
    if (itsAspectScale != 1.0f || 1 < theFitScale) {
      int unitsize;
      unitsize = (itsAspectScale > 1.0f) ? (itsCurrentHeight / itsUnitHeight) : (itsCurrentWidth / itsUnitWidth);
      unitsize = (unitsize           / theFitScale) * theFitScale;
      Screen.SetResolution(itsUnitWidth * unitsize, itsUnitHeight * unitsize, Screen.fullScreen);
    }
  }

  public static bool GetFitState(int theFitScale) {
    bool ret = true;
    // Fit only when the aspect matches exactly and, for scales above 1, both current pixel
    // dimensions divide evenly by the scale.
    if (itsAspectScale != 1.0f) {
      ret = false;
    } else if (1 < theFitScale) {
      if (0 < (itsCurrentWidth % theFitScale) || 0 < (itsCurrentHeight % theFitScale)) {
        ret = false;
      }
    }
    return ret;
  }

  /// <summary>
  /// Euclid's method with the smaller value moved first, recursing on the remainder until it
  /// divides evenly.
  /// </summary>
  private static int GCM(int theValue1, int theValue2)
  {
    int ret = 0;

    if (theValue2 < theValue1)
    {
      int w = theValue1;
      theValue1 = theValue2;
      theValue2 = w;
    }

    int r = theValue2 % theValue1;

    if (0 < r)
    {
      ret = GCM(r, theValue1);
    }
    else
    {
      ret = theValue1;
    }

    return ret;
  }
}

// A stand-in for the Unity engine, not Unity: time, input, the screen, the application, cameras and
// 2D raycasts, as the scripts read them. The example host sets the input and the user's window size.
using System;
using System.Linq;

namespace UnityEngine
{
  public static class Time
  {
    public static float time { get; internal set; }
    public static float deltaTime => 1f / 60f;
  }

  public static class Input
  {
    internal static bool itsHeld, itsDown;
    public static Vector3 mousePosition { get; internal set; }
    public static bool GetMouseButtonDown(int theButton) => theButton == 0 && itsDown;
    public static bool GetMouseButton(int theButton) => theButton == 0 && itsHeld;
  }

  public struct Resolution
  {
    public int width, height;
  }

  // A window of 1280x720 at start, on a display of 1920x1080.
  public static class Screen
  {
    public static int width { get; private set; } = 1280;
    public static int height { get; private set; } = 720;
    public static bool fullScreen { get; private set; }
    public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

    public static void SetResolution(int theWidth, int theHeight, bool theFullScreen)
    {
      width = theWidth;
      height = theHeight;
      fullScreen = theFullScreen;
    }
  }

  public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, LinuxPlayer }

  // A player on Linux, not the editor.
  public static class Application
  {
    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    public static bool isEditor => false;
    public static void Quit() => Host.quit = true;
  }

  public static class Debug
  {
    public static void Log(object theMessage) => Console.Error.WriteLine(theMessage);
  }

  // Orthographic: the view is 2 * orthographicSize high, centred on the camera, in its rect of the screen.
  public class Camera : Behaviour
  {
    public float depth;
    public float orthographicSize = 5f;
    public Rect rect = new Rect(0, 0, 1, 1);

    public static Camera main => Host.itsComponents.OfType<Camera>().FirstOrDefault(theCamera => theCamera && theCamera.isActiveAndEnabled && theCamera.gameObject.tag == "MainCamera");

    Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
    float unitsPerPixel => 2f * orthographicSize / pixelRect.height;

    public Vector3 ScreenToViewportPoint(Vector3 thePosition)
      => new Vector3((thePosition.x - pixelRect.x) / pixelRect.width, (thePosition.y - pixelRect.y) / pixelRect.height, thePosition.z);

    public Vector3 ScreenToWorldPoint(Vector3 thePosition)
    {
      Vector3 theCentre = transform.position;
      return new Vector3(theCentre.x + (thePosition.x - pixelRect.x - pixelRect.width / 2) * unitsPerPixel,
                         theCentre.y + (thePosition.y - pixelRect.y - pixelRect.height / 2) * unitsPerPixel, theCentre.z + thePosition.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 thePosition)
    {
      Vector3 theCentre = transform.position;
      return new Vector3(pixelRect.x + pixelRect.width / 2 + (thePosition.x - theCentre.x) / unitsPerPixel,
                         pixelRect.y + pixelRect.height / 2 + (thePosition.y - theCentre.y) / unitsPerPixel, thePosition.z - theCentre.z);
    }
  }

  public class Collider2D : Behaviour
  {
  }

  public class BoxCollider2D : Collider2D
  {
    public Vector2 size = new Vector2(1, 1);

    internal bool Contains(Vector2 thePoint)
      => Math.Abs(thePoint.x - transform.position.x) <= size.x / 2 && Math.Abs(thePoint.y - transform.position.y) <= size.y / 2;
  }

  public struct RaycastHit2D
  {
    public Collider2D collider;
  }

  public static class Physics2D
  {
    // With a zero direction, as the scripts cast: the front (smallest z) active collider containing the point.
    public static RaycastHit2D Raycast(Vector2 theOrigin, Vector2 theDirection) => new RaycastHit2D
    {
      collider = Host.itsComponents.OfType<BoxCollider2D>().Where(theCollider => theCollider && theCollider.isActiveAndEnabled && theCollider.Contains(theOrigin))
        .OrderBy(theCollider => theCollider.transform.position.z).FirstOrDefault()
    };
  }
}

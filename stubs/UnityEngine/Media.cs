// A stand-in for the Unity engine, not Unity: textures, sprites, renderers, sound, the cursor, text
// assets, saved preferences and the coroutines' yield instructions. Nothing is drawn or heard: the
// renderers, AudioSource, AudioListener and Cursor only keep what was set or played, for the host to show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public enum TextureFormat { RGBA32 }
  public enum SpriteMeshType { FullRect, Tight }
  public enum CursorMode { Auto, ForceSoftware }

  // Blank until pixels are set.
  public class Texture2D : Object
  {
    Color[] itsPixels;

    public int width { get; }
    public int height { get; }

    public Texture2D(int theWidth, int theHeight) { width = theWidth; height = theHeight; }
    public Texture2D(int theWidth, int theHeight, TextureFormat theFormat, bool theMipChain) : this(theWidth, theHeight) { }

    public Color GetPixel(int theX, int theY) => itsPixels == null ? new Color() : itsPixels[theY * width + theX];

    public void SetPixel(int theX, int theY, Color theColor)
    {
      itsPixels ??= new Color[width * height];
      itsPixels[theY * width + theX] = theColor;
    }

    public void Apply() { }
  }

  // A region of a texture.
  public class Sprite : Object
  {
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }

    public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit, uint theExtrude, SpriteMeshType theMeshType)
      => new Sprite { texture = theTexture, rect = theRect };

    public static Sprite Create(Texture2D theTexture, Rect theRect, Vector2 thePivot, float thePixelsPerUnit, uint theExtrude, SpriteMeshType theMeshType, Vector4 theBorder)
      => Create(theTexture, theRect, thePivot, thePixelsPerUnit, theExtrude, theMeshType);
  }

  public class SpriteRenderer : Component
  {
    public Sprite sprite;
    public bool enabled = true;
  }

  public class TextAsset : Object
  {
    public string text { get; }
    public TextAsset(string theText) { text = theText; }
  }

  public class AudioClip : Object
  {
  }

  public class AudioSource : Behaviour
  {
    public float volume = 1f;
    public AudioClip clip;
    // The clips played with PlayOneShot, for the host to show and clear.
    public readonly List<AudioClip> oneShots = new List<AudioClip>();

    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip theClip, float theVolumeScale) => oneShots.Add(theClip);
  }

  public static class AudioListener
  {
    public static float volume = 1f;
  }

  public static class Cursor
  {
    // The cursor last set, for the host to show.
    public static Texture2D texture { get; private set; }
    public static void SetCursor(Texture2D theTexture, Vector2 theHotspot, CursorMode theMode) => texture = theTexture;
  }

  // Kept in a file under the user's home (~/.config/unity3d/prefs), so the values last to the next start.
  public static class PlayerPrefs
  {
    static readonly string itsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "prefs");
    static Dictionary<string, int> itsValues;

    static Dictionary<string, int> values => itsValues ??= !File.Exists(itsPath) ? new Dictionary<string, int>()
      : File.ReadAllLines(itsPath).Select(theLine => theLine.Split('=')).ToDictionary(theParts => theParts[0], theParts => int.Parse(theParts[1]));

    public static int GetInt(string theKey, int theDefault) => values.TryGetValue(theKey, out int theValue) ? theValue : theDefault;

    public static void SetInt(string theKey, int theValue)
    {
      values[theKey] = theValue;
      Directory.CreateDirectory(Path.GetDirectoryName(itsPath));
      File.WriteAllLines(itsPath, values.Select(thePair => thePair.Key + "=" + thePair.Value));
    }
  }

  public class WaitForSeconds
  {
    internal readonly float itsSeconds;
    public WaitForSeconds(float theSeconds) { itsSeconds = theSeconds; }
  }

  public class WaitWhile
  {
    internal readonly Func<bool> itsPredicate;
    public WaitWhile(Func<bool> thePredicate) { itsPredicate = thePredicate; }
  }
}

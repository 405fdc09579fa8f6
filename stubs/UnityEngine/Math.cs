// A stand-in for the Unity engine, not Unity: the value types and maths the scripts use.
using System;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x, y;
    public Vector2(float theX, float theY) { x = theX; y = theY; }
    public static Vector2 zero => new Vector2(0, 0);
    public static implicit operator Vector2(Vector3 theValue) => new Vector2(theValue.x, theValue.y);
  }

  public struct Vector3
  {
    public float x, y, z;
    public Vector3(float theX, float theY, float theZ) { x = theX; y = theY; z = theZ; }
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 theLeft, Vector3 theRight) => new Vector3(theLeft.x + theRight.x, theLeft.y + theRight.y, theLeft.z + theRight.z);
    public static Vector3 operator -(Vector3 theLeft, Vector3 theRight) => new Vector3(theLeft.x - theRight.x, theLeft.y - theRight.y, theLeft.z - theRight.z);
  }

  public struct Vector4
  {
    public float x, y, z, w;
    public Vector4(float theX, float theY, float theZ, float theW) { x = theX; y = theY; z = theZ; w = theW; }
  }

  public struct Vector2Int
  {
    public int x, y;
    public Vector2Int(int theX, int theY) { x = theX; y = theY; }
    /// <summary>
    /// Any index other than 0 gives y in this stub, unlike Unity's Vector2Int, which throws
    /// IndexOutOfRangeException for an index other than 0 or 1.
    /// </summary>
    public int this[int theIndex] => theIndex == 0 ? x : y;
    public static bool operator ==(Vector2Int theLeft, Vector2Int theRight) => theLeft.x == theRight.x && theLeft.y == theRight.y;
    public static bool operator !=(Vector2Int theLeft, Vector2Int theRight) => !(theLeft == theRight);
    public override bool Equals(object theOther) => theOther is Vector2Int theValue && this == theValue;
    public override int GetHashCode() => HashCode.Combine(x, y);
  }

  public struct Quaternion
  {
    /// <summary>
    /// This Quaternion has no components, so identity is an empty value here, unlike Unity, whose
    /// identity is the rotation (0, 0, 0, 1).
    /// </summary>
    public static Quaternion identity => new Quaternion();
  }

  public struct Rect
  {
    public float x, y, width, height;
    public Rect(float theX, float theY, float theWidth, float theHeight) { x = theX; y = theY; width = theWidth; height = theHeight; }
    public bool Contains(Vector2 thePoint) => x <= thePoint.x && thePoint.x < x + width && y <= thePoint.y && thePoint.y < y + height;
    public static bool operator ==(Rect theLeft, Rect theRight) => theLeft.Equals(theRight);
    public static bool operator !=(Rect theLeft, Rect theRight) => !theLeft.Equals(theRight);
    public override bool Equals(object theOther) => theOther is Rect theValue && (x, y, width, height) == (theValue.x, theValue.y, theValue.width, theValue.height);
    public override int GetHashCode() => HashCode.Combine(x, y, width, height);
    public override string ToString() => FormattableString.Invariant($"(x:{x:0.00}, y:{y:0.00}, width:{width:0.00}, height:{height:0.00})");
  }

  public struct Color
  {
    public float r, g, b, a;
    public Color(float theR, float theG, float theB, float theA) { r = theR; g = theG; b = theB; a = theA; }
    public static Color white => new Color(1f, 1f, 1f, 1f);
  }

  public static class Mathf
  {
    public const float Infinity = float.PositiveInfinity;
    public static int Clamp(int theValue, int theMin, int theMax) => Math.Clamp(theValue, theMin, theMax);
    public static float Clamp01(float theValue) => Math.Clamp(theValue, 0f, 1f);
    public static float Log(float theValue, float theBase) => (float)Math.Log(theValue, theBase);
    public static float Pow(float theValue, float thePower) => (float)Math.Pow(theValue, thePower);
    public static int RoundToInt(float theValue) => (int)Math.Round(theValue);
    public static int FloorToInt(float theValue) => (int)Math.Floor(theValue);
    public static int Abs(int theValue) => Math.Abs(theValue);
    public static int Max(int theLeft, int theRight) => Math.Max(theLeft, theRight);
  }

  // Seeded the same at every start, so that a run of the example can be played again.
  public static class Random
  {
    static readonly System.Random itsRandom = new System.Random(2024);
    public static int Range(int theMin, int theMax) => itsRandom.Next(theMin, theMax);
  }
}

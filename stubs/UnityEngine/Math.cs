// Stand-in for UnityEngine's math types, Mathf and Random (not the real Unity engine).
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// Keeps the Euler angles it was made from.
public struct Quaternion
{
    public Vector3 eulerAngles { get; set; }

    public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
    /// <summary>
    /// Angles come back exactly as given, with no rotation math behind them, while Unity reports
    /// eulerAngles again in the 0 to 360 range.
    /// </summary>
    public static Quaternion Euler(Vector3 e) => new Quaternion { eulerAngles = e };
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color white => new Color(1, 1, 1);
    public static Color red => new Color(1, 0, 0);
    public static Color green => new Color(0, 1, 0);
    public static Color blue => new Color(0, 0, 1);
    public static Color yellow => new Color(1, 0.92f, 0.016f);
    public static Color gray => new Color(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// Channels are compared exactly, so colours that differ only by rounding are unequal here,
    /// while Unity's Color equality tolerates a tiny difference.
    /// </summary>
    public static bool operator ==(Color x, Color y) => (x.r, x.g, x.b, x.a) == (y.r, y.g, y.b, y.a);
    public static bool operator !=(Color x, Color y) => !(x == y);
    public override bool Equals(object o) => o is Color c && this == c;
    public override int GetHashCode() => (r, g, b, a).GetHashCode();
    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}

public struct Rect
{
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
}

public static class Mathf
{
    public const float PI = (float)Math.PI;
    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Abs(float f) => Math.Abs(f);
    public static int Min(int a, int b) => Math.Min(a, b);
    public static int Max(int a, int b) => Math.Max(a, b);
    public static float Clamp(float v, float min, float max) => Math.Min(Math.Max(v, min), max);
    public static int Clamp(int v, int min, int max) => Math.Min(Math.Max(v, min), max);
    public static float Clamp01(float v) => Clamp(v, 0, 1);
    public static int FloorToInt(float f) => (int)Math.Floor(f);
}

public static class Random
{
    private static System.Random rng = new System.Random();

    public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
    public static int RandomRange(int min, int max) => Range(min, max);
}

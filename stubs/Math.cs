// Stand-in for the Unity engine (see README): the vectors, turns and numbers that the scripts use.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    /// <summary>
    /// Exact comparison in this stub; Unity's Vector2 == counts vectors within about 1e-5 of each
    /// other as equal.
    /// </summary>
    public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
    public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public override bool Equals(object o) => o is Vector2 v && this == v;
    public override int GetHashCode() => HashCode.Combine(x, y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public Vector3 normalized
    {
        get
        {
            float m = MathF.Sqrt(x * x + y * y + z * z);
            return m > 1e-5f ? this * (1 / m) : new Vector3(0, 0);
        }
    }

    public void Normalize() => this = normalized;
}

// A turn about z, in degrees: all that a 2D game needs.
public struct Quaternion
{
    float z;

    internal Quaternion(float z) => this.z = z;

    public static Quaternion identity => new Quaternion();

    public Vector3 eulerAngles
    {
        get => new Vector3(0, 0, (z % 360 + 360) % 360);
        set => z = value.z;
    }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        float c = MathF.Cos(q.z * Mathf.Deg2Rad), s = MathF.Sin(q.z * Mathf.Deg2Rad);
        return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
    }
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI, Deg2Rad = MathF.PI / 180;

    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Round(float f) => MathF.Round(f);
    public static float Log10(float f) => MathF.Log10(f);
}

public static class Random
{
    static System.Random random = new System.Random();

    public static void InitState(int seed) => random = new System.Random(seed);

    // The upper bound is left out.
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
    /// <summary>
    /// Fixed at 1/60 s here, unlike Unity, where it is the measured length of the last frame.
    /// </summary>
    public static float deltaTime => 1f / 60;
    public static float time => (float)Engine.time;
}

public enum KeyCode
{
    Escape
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max)
    {
    }
}

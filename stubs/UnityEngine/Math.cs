// Plain stand-in for Unity, written from what the game's scripts call: vectors, rotations, maths, random, colour.
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) : this(x, y, 0f) { }

    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public static Vector3 forward => new Vector3(0f, 0f, 1f);
    public static Vector3 right => new Vector3(1f, 0f, 0f);

    /// <summary>
    /// Any index other than 0 or 1 returns z here; Unity throws for indices outside 0 to 2.
    /// </summary>
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public void Normalize() { this = normalized; }
    public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

    public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})"); }
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

// Euler angles turn Z, then X, then Y; +y turns +z towards +x
public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    private Quaternion(N.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }

    private N.Quaternion Q => new N.Quaternion(x, y, z, w);
    private static N.Quaternion Turn(float ax, float ay, float az, float degrees) { return N.Quaternion.CreateFromAxisAngle(new N.Vector3(ax, ay, az), degrees * MathF.PI / 180f); }
    private static float Deg(float radians) { return radians * 180f / MathF.PI; }
    private static float Wrap(float degrees) { return (degrees % 360f + 360f) % 360f; }

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);
    public static Quaternion Euler(float x, float y, float z) { return new Quaternion(Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z)); }
    public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }
    public static Quaternion Inverse(Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.Q)); }

    /// <summary>
    /// The upwards argument is ignored and roll is always zero, unlike Unity, which uses upwards to
    /// set the roll.
    /// </summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
    {
        Vector3 f = forward.normalized;
        return Euler(-Deg(MathF.Asin(Mathf.Clamp(f.y, -1f, 1f))), Deg(MathF.Atan2(f.x, f.z)), 0f);
    }

    public Vector3 eulerAngles
    {
        get
        {
            Vector3 f = this * Vector3.forward, u = this * Vector3.up, r = this * Vector3.right;
            return new Vector3(Wrap(Deg(MathF.Asin(Mathf.Clamp(-f.y, -1f, 1f)))), Wrap(Deg(MathF.Atan2(f.x, f.z))), Wrap(Deg(MathF.Atan2(r.y, u.y))));
        }
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.Q * b.Q); }

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Q);
        return new Vector3(r.X, r.Y, r.Z);
    }
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
    public static float PingPong(float t, float length) { t %= 2f * length; return t > length ? 2f * length - t : t; }
}

public static class Random
{
    private static System.Random rng = new();

    public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    /// <summary>
    /// Unity's float Range can return max; NextDouble stays below 1, so this one never does.
    /// </summary>
    public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    public static float value => (float)rng.NextDouble();
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color green => new Color(0f, 1f, 0f, 1f);
    public static Color red => new Color(1f, 0f, 0f, 1f);
}

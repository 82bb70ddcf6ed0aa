// Plain stand-in of the Unity engine's scripting API, not the engine: vectors, rotations, colours and the math
// helpers that src/ calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public void Normalize()
        {
            float length = magnitude;
            this = length > 1e-5f ? new Vector2(x / length, y / length) : new Vector2(0f, 0f);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public void Normalize()
        {
            float length = magnitude;
            this = length > 1e-5f ? new Vector3(x / length, y / length, z / length) : new Vector3(0f, 0f, 0f);
        }

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // Keeps the angles it was made from, so a facing can be read back.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        /// <summary>
        /// Unity rebuilds eulerAngles from the rotation in the range 0 to 360, so a z of -90 would
        /// read back as 270. Here it reads back as -90, which is what a test expects.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public const float Infinity = float.PositiveInfinity;

        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        // Goes from 0 up to length and back down again, over a period of twice length.
        public static float PingPong(float t, float length)
        {
            float cycle = t - (float)Math.Floor(t / (2f * length)) * 2f * length;
            return length - Math.Abs(cycle - length);
        }
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        // max is excluded.
        public static int Range(int min, int max) => _random.Next(min, max);
    }
}

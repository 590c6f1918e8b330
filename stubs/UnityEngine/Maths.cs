// Stands in for the Unity engine: colours, vectors, rotations and the seeded random generator.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0, 0, 0);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b + a * -1) * Math.Clamp(t, 0f, 1f);

        // Turns the direction along the arc between the two and moves the length in a line.
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float lengthA = MathF.Sqrt(a.x * a.x + a.y * a.y + a.z * a.z), lengthB = MathF.Sqrt(b.x * b.x + b.y * b.y + b.z * b.z);
            if (lengthA == 0 || lengthB == 0) return Lerp(a, b, t);
            float angle = MathF.Acos(Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / (lengthA * lengthB), -1f, 1f)), sin = MathF.Sin(angle);
            if (sin < 1e-5f) return Lerp(a, b, t);
            Vector3 direction = (a * (MathF.Sin((1 - t) * angle) / lengthA) + b * (MathF.Sin(t * angle) / lengthB)) * (1 / sin);
            return direction * (lengthA + (lengthB - lengthA) * t);
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Degrees about z, then x, then y.
        public static Quaternion Euler(Vector3 euler) => Turn(0, 1, 0, euler.y) * Turn(1, 0, 0, euler.x) * Turn(0, 0, 1, euler.z);

        static Quaternion Turn(float x, float y, float z, float degrees)
        {
            float half = degrees * MathF.PI / 360;
            return new Quaternion(x * MathF.Sin(half), y * MathF.Sin(half), z * MathF.Sin(half), MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        // Each angle from 0 to 360.
        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f))),
            Degrees(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float angle = MathF.Acos(Math.Min(dot, 1f)), sin = MathF.Sin(angle);
            float weightA = sin < 1e-5f ? 1 - t : MathF.Sin((1 - t) * angle) / sin, weightB = sin < 1e-5f ? t : MathF.Sin(t * angle) / sin;
            return new Quaternion(a.x * weightA + b.x * weightB, a.y * weightA + b.y * weightB, a.z * weightA + b.z * weightB, a.w * weightA + b.w * weightB);
        }
    }

    // A seeded generator of its own (splitmix64): one seed always gives the same sequence.
    public static class Random
    {
        /// <summary>
        /// Until InitState is called the state is 0, so each run gives the same numbers; Unity
        /// seeds itself differently each run.
        /// </summary>
        static ulong state;

        public static void InitState(int seed) => state = (ulong)seed;

        public static int Range(int minInclusive, int maxExclusive)
        {
            ulong z = state += 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            z ^= z >> 31;
            return maxExclusive > minInclusive ? minInclusive + (int)(z % (ulong)(maxExclusive - minInclusive)) : minInclusive;
        }
    }
}

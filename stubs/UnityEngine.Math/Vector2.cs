// Stands in for UnityEngine.Vector2 (a 2D point or direction).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        /// <summary>The same direction at length 1; a zero vector stays zero.</summary>
        public Vector2 normalized
        {
            // Only an exact zero length gives zero here, while Unity also returns zero for lengths
            // at or below about 1e-5.
            get { float m = magnitude; return m == 0f ? zero : this / m; }
        }

        /// <summary>Unsigned angle in degrees between two directions, 0..180 (0 when either is zero).</summary>
        public static float Angle(Vector2 from, Vector2 to)
        {
            double cross = (double)from.x * to.y - (double)from.y * to.x;
            double dot = (double)from.x * to.x + (double)from.y * to.y;
            return (float)Math.Abs(Math.Atan2(cross, dot)) * Mathf.Rad2Deg;
        }

        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }
}

// Stand-in for Unity (UnityEngine), which can't be had here: only the members PuttOnly
// and its example call, written from those callers.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public Vector3 normalized
        {
            get
            {
                var length = (float)Math.Sqrt((x * x) + (y * y) + (z * z));
                return length > 1e-5f ? new Vector3(x / length, y / length, z / length) : new Vector3(0f, 0f, 0f);
            }
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }

    public static class Mathf
    {
        public static float Asin(float f) => (float)Math.Asin(f);

        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Transform
    {
        /// <summary>
        /// A set vector is stored as given; in Unity, setting forward turns the transform and
        /// reading it back gives a unit vector.
        /// </summary>
        public Vector3 forward { get; set; } = Vector3.forward;
    }

    public class Component
    {
        public Transform transform { get; } = new Transform();
    }

    public class MonoBehaviour : Component
    {
    }
}

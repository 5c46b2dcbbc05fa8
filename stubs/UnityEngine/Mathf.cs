// Stand-in for Unity's Mathf (UnityEngine can't be had here): float maths.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static float Log10(float f)
        {
            return (float)Math.Log10(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        /// <summary>1 for zero or more, else -1.</summary>
        public static float Sign(float f)
        {
            return f >= 0f ? 1f : -1f;
        }
    }
}

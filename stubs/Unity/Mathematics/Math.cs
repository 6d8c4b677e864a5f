// Stand-in for Unity.Mathematics, only what the game's scripts use: float3 (made from a Vector3)
// and math.sign, math.sin and math.distance.
using System;

#pragma warning disable CS8981 // lower-case type names, as the package spells them
using UnityEngine;

namespace Unity.Mathematics
{
    public struct float3
    {
        public float x;
        public float y;
        public float z;

        public float3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static implicit operator float3(Vector3 v) => new float3(v.x, v.y, v.z);
    }

    public static class math
    {
        /// <summary>1 for a positive value, -1 for a negative one, 0 for zero (and NaN).</summary>
        public static float sign(float x) => (x > 0f ? 1f : 0f) - (x < 0f ? 1f : 0f);

        public static float sin(float x) => MathF.Sin(x);

        public static float distance(float3 x, float3 y)
        {
            float dx = y.x - x.x, dy = y.y - x.y, dz = y.z - x.z;
            return MathF.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }
}

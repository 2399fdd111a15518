// Engine stand-in (not Unity): Random, the engine's random numbers as Unity defines them (one generator; Host may reseed it).
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// System.Random supplies every value here, so a seed given to Reseed yields a sequence
        /// unlike the one Unity's own generator gives for that seed.
        /// </summary>
        static System.Random s_rng = new System.Random();

        // For the host (tests): make the sequence repeatable.
        internal static void Reseed(int seed) { s_rng = new System.Random(seed); }

        // Inclusive on both ends: 0..1.
        public static float value
        {
            get { return (float)Math.Min(1.0, s_rng.Next() / (double)(int.MaxValue - 1)); }
        }

        // min inclusive, max exclusive (min when equal).
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return s_rng.Next(minInclusive, maxExclusive);
            return maxExclusive + 1 + s_rng.Next(0, minInclusive - maxExclusive);
        }

        // Both ends inclusive.
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = s_rng.NextDouble() * 2.0 * Math.PI;
                double r = Math.Sqrt(s_rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                double z = s_rng.NextDouble() * 2.0 - 1.0;
                double a = s_rng.NextDouble() * 2.0 * Math.PI;
                double r = Math.Sqrt(1.0 - z * z);
                return new Vector3((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r), (float)z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(s_rng.NextDouble(), 1.0 / 3.0); }
        }

        // Uniform random rotation.
        public static Quaternion rotation
        {
            get
            {
                double u1 = s_rng.NextDouble(), u2 = s_rng.NextDouble() * 2.0 * Math.PI, u3 = s_rng.NextDouble() * 2.0 * Math.PI;
                double a = Math.Sqrt(1.0 - u1), b = Math.Sqrt(u1);
                return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
            }
        }
    }
}

// Stand-in of UnityEngine.Random: a seedable xorshift128 generator with Unity's ranges (int max exclusive, float inclusive).
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal uint s0;
            internal uint s1;
            internal uint s2;
            internal uint s3;
        }

        /// <summary>
        /// Unity seeds itself from an arbitrary value at startup, so sequences differ between runs;
        /// this stub starts from seed 1 until InitState or state is set.
        /// </summary>
        static State s_State = Seeded(1); // a fixed seed, so that a run can be repeated

        static State Seeded(int seed)
        {
            State st;
            st.s0 = (uint)seed;
            st.s1 = st.s0 * 1812433253u + 1u;
            st.s2 = st.s1 * 1812433253u + 1u;
            st.s3 = st.s2 * 1812433253u + 1u;
            if ((st.s0 | st.s1 | st.s2 | st.s3) == 0) st.s3 = 1u;
            return st;
        }

        public static State state
        {
            get { return s_State; }
            set { s_State = value; }
        }

        public static void InitState(int seed) { s_State = Seeded(seed); }

        static uint Next()
        {
            uint t = s_State.s0 ^ (s_State.s0 << 11);
            s_State.s0 = s_State.s1;
            s_State.s1 = s_State.s2;
            s_State.s2 = s_State.s3;
            s_State.s3 = s_State.s3 ^ (s_State.s3 >> 19) ^ t ^ (t >> 8);
            return s_State.s3;
        }

        public static float value { get { return (Next() & 0x7FFFFF) / (float)0x7FFFFF; } }

        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (max < min) return max + 1 + (int)(Next() % (uint)(min - max));
            return min + (int)(Next() % (uint)(max - min));
        }

        public static float RandomRange(float min, float max) { return Range(min, max); }
        public static int RandomRange(int min, int max) { return Range(min, max); }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float a = Range(0f, 2f * Mathf.PI);
                float r = Mathf.Sqrt(1f - z * z);
                return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z);
            }
        }

        public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Cbrt(value); } }

    }
}

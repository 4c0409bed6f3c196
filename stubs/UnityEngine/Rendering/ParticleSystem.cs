// Stand-in of UnityEngine.ParticleSystem: keeps play state and settings; modules are structs writing through to their system; particleCount counts Emit calls.
using System;

namespace UnityEngine
{
    public enum ParticleSystemShapeType
    {
        Sphere = 0,
        Hemisphere = 2,
        Cone = 4,
        Box = 5,
        Mesh = 6,
        Circle = 10,
        Edge = 12
    }

    public class ParticleSystem : Component
    {
        enum PlayState
        {
            Auto,
            Playing,
            Paused,
            Stopped
        }

        PlayState m_State;
        int m_Particles;

        public bool playOnAwake = true;

        MinMaxGradient m_StartColor = Color.white;
        int m_MaxParticles = 1000;

        bool m_EmissionEnabled = true;
        /// <summary>
        /// No particles are emitted over time in this stub, unlike Unity; the rate and the bursts
        /// are only stored.
        /// </summary>
        MinMaxCurve m_RateOverTime = 10f;
        Burst[] m_Bursts = new Burst[0];

        bool m_ShapeEnabled = true;
        ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        Vector3 m_Box = Vector3.one;
        float m_Radius = 1f;
        float m_Angle = 25f;
        Vector3 m_ShapeScale = Vector3.one;
        Vector3 m_ShapeRotation;

        public bool isPlaying { get { return m_State == PlayState.Playing || (m_State == PlayState.Auto && playOnAwake); } }
        public bool isPaused { get { return m_State == PlayState.Paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public bool isEmitting { get { return isPlaying && m_EmissionEnabled; } }
        public int particleCount { get { return m_Particles; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = Math.Max(0, value); } }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        ParticleSystem[] Targets(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren)) ps.m_State = PlayState.Playing;
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren)) ps.m_State = PlayState.Stopped;
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren))
            {
                if (ps.isPlaying) ps.m_State = PlayState.Paused;
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Targets(withChildren)) ps.m_Particles = 0;
        }

        /// <summary>
        /// Unlike Unity, this stub spawns and simulates no particles; it only adds to a count that
        /// is capped at maxParticles. The count never falls with particle lifetime and drops only
        /// on Clear. For example, with maxParticles 1000 and 995 counted, Emit(10) gives 1000.
        /// </summary>
        public void Emit(int count) { m_Particles = Math.Min(m_MaxParticles, m_Particles + Math.Max(0, count)); }

        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;
            public float curveMultiplier;

            public MinMaxCurve(float constant)
            {
                constantMin = constantMax = constant;
                curveMultiplier = 1f;
            }

            public float constant { get { return constantMax; } set { constantMin = constantMax = value; } }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color colorMin;
            public Color colorMax;

            public MinMaxGradient(Color color)
            {
                colorMin = colorMax = color;
            }

            public Color color { get { return colorMax; } set { colorMin = colorMax = value; } }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct Burst
        {
            public float time;
            public short minCount;
            public short maxCount;

            public Burst(float time, short count)
            {
                this.time = time;
                minCount = maxCount = count;
            }

        }

        public struct MainModule
        {
            readonly ParticleSystem m_Owner;

            internal MainModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public bool playOnAwake { get { return m_Owner.playOnAwake; } set { m_Owner.playOnAwake = value; } }
            public MinMaxGradient startColor { get { return m_Owner.m_StartColor; } set { m_Owner.m_StartColor = value; } }
            public int maxParticles { get { return m_Owner.maxParticles; } set { m_Owner.maxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_Owner;

            internal EmissionModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public bool enabled { get { return m_Owner.m_EmissionEnabled; } set { m_Owner.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_Owner.m_RateOverTime; } set { m_Owner.m_RateOverTime = value; } }

            public float rateOverTimeMultiplier
            {
                get { return m_Owner.m_RateOverTime.curveMultiplier; }
                set { m_Owner.m_RateOverTime.curveMultiplier = value; }
            }

            public void SetBursts(Burst[] bursts) { m_Owner.m_Bursts = (Burst[])bursts.Clone(); }

        }

        public struct ShapeModule
        {
            readonly ParticleSystem m_Owner;

            internal ShapeModule(ParticleSystem owner)
            {
                m_Owner = owner;
            }

            public bool enabled { get { return m_Owner.m_ShapeEnabled; } set { m_Owner.m_ShapeEnabled = value; } }
            public ParticleSystemShapeType shapeType { get { return m_Owner.m_ShapeType; } set { m_Owner.m_ShapeType = value; } }
            public Vector3 box { get { return m_Owner.m_Box; } set { m_Owner.m_Box = value; } }
            public float radius { get { return m_Owner.m_Radius; } set { m_Owner.m_Radius = value; } }
            public float angle { get { return m_Owner.m_Angle; } set { m_Owner.m_Angle = value; } }
            public Vector3 scale { get { return m_Owner.m_ShapeScale; } set { m_Owner.m_ShapeScale = value; } }
            public Vector3 rotation { get { return m_Owner.m_ShapeRotation; } set { m_Owner.m_ShapeRotation = value; } }
        }
    }
}

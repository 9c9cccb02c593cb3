// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// ParticleSystem: keeps its settings (the modules are views on them, as in Unity) and the
// particles emitted or set on it, up to main.maxParticles; Simulate ages and moves them. Nothing
// is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Circle = 10, Edge = 12, Rectangle = 18 }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }

    public class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
    }

    // As in Unity, a particle system comes with its renderer.
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            private ParticleSystemCurveMode m_Mode;
            private float m_Min, m_Max, m_Multiplier;
            private AnimationCurve m_CurveMin, m_CurveMax;

            public MinMaxCurve(float constant) { this.m_Mode = ParticleSystemCurveMode.Constant; this.m_Min = constant; this.m_Max = constant; this.m_Multiplier = 1f; this.m_CurveMin = null; this.m_CurveMax = null; }
            public MinMaxCurve(float min, float max) { this.m_Mode = ParticleSystemCurveMode.TwoConstants; this.m_Min = min; this.m_Max = max; this.m_Multiplier = 1f; this.m_CurveMin = null; this.m_CurveMax = null; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) { this.m_Mode = ParticleSystemCurveMode.Curve; this.m_Min = 0f; this.m_Max = 0f; this.m_Multiplier = multiplier; this.m_CurveMin = null; this.m_CurveMax = curve; }

            public ParticleSystemCurveMode mode { get { return this.m_Mode; } set { this.m_Mode = value; } }
            public float constant { get { return this.m_Max; } set { this.m_Max = value; } }
            public AnimationCurve curve { get { return this.m_CurveMax; } set { this.m_CurveMax = value; } }

            public float Evaluate(float time) { return this.Evaluate(time, 1f); }

            public float Evaluate(float time, float lerpFactor)
            {
                switch (this.m_Mode)
                {
                    case ParticleSystemCurveMode.TwoConstants: return Mathf.Lerp(this.m_Min, this.m_Max, lerpFactor);
                    case ParticleSystemCurveMode.Curve: return this.m_CurveMax != null ? this.m_CurveMax.Evaluate(time) * this.m_Multiplier : 0f;
                    case ParticleSystemCurveMode.TwoCurves:
                        float a = this.m_CurveMin != null ? this.m_CurveMin.Evaluate(time) : 0f, b = this.m_CurveMax != null ? this.m_CurveMax.Evaluate(time) : 0f;
                        return Mathf.Lerp(a, b, lerpFactor) * this.m_Multiplier;
                    default: return this.m_Max;
                }
            }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            private ParticleSystemGradientMode m_Mode;
            private Color m_Min, m_Max;
            private Gradient m_GradientMin, m_GradientMax;

            public MinMaxGradient(Color color) { this.m_Mode = ParticleSystemGradientMode.Color; this.m_Min = color; this.m_Max = color; this.m_GradientMin = null; this.m_GradientMax = null; }
            public MinMaxGradient(Color min, Color max) { this.m_Mode = ParticleSystemGradientMode.TwoColors; this.m_Min = min; this.m_Max = max; this.m_GradientMin = null; this.m_GradientMax = null; }
            public MinMaxGradient(Gradient gradient) { this.m_Mode = ParticleSystemGradientMode.Gradient; this.m_Min = Color.white; this.m_Max = Color.white; this.m_GradientMin = null; this.m_GradientMax = gradient; }

            public ParticleSystemGradientMode mode { get { return this.m_Mode; } set { this.m_Mode = value; } }
            public Color color { get { return this.m_Max; } set { this.m_Max = value; } }
            public Gradient gradient { get { return this.m_GradientMax; } set { this.m_GradientMax = value; } }

            public Color Evaluate(float time) { return this.Evaluate(time, 1f); }

            public Color Evaluate(float time, float lerpFactor)
            {
                switch (this.m_Mode)
                {
                    case ParticleSystemGradientMode.TwoColors: return Color.Lerp(this.m_Min, this.m_Max, lerpFactor);
                    case ParticleSystemGradientMode.Gradient: return this.m_GradientMax != null ? this.m_GradientMax.Evaluate(time) : this.m_Max;
                    // TwoGradients and RandomColor fall through to the fixed color here, whereas
                    // Unity evaluates their gradients.
                    default: return this.m_Max;
                }
            }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }

        public struct Particle
        {
            private Vector3 m_Position, m_Velocity, m_Rotation3D, m_AxisOfRotation, m_Size3D;
            private float m_Lifetime, m_StartLifetime, m_AngularVelocity;
            private Color32 m_StartColor;
            private uint m_RandomSeed;

            public Vector3 position { get { return this.m_Position; } set { this.m_Position = value; } }
            public Vector3 velocity { get { return this.m_Velocity; } set { this.m_Velocity = value; } }
            public float remainingLifetime { get { return this.m_Lifetime; } set { this.m_Lifetime = value; } }
            public float lifetime { get { return this.m_Lifetime; } set { this.m_Lifetime = value; } }
            public float startLifetime { get { return this.m_StartLifetime; } set { this.m_StartLifetime = value; } }
            public Color32 startColor { get { return this.m_StartColor; } set { this.m_StartColor = value; } }
            public Color32 color { get { return this.m_StartColor; } set { this.m_StartColor = value; } }
            public uint randomSeed { get { return this.m_RandomSeed; } set { this.m_RandomSeed = value; } }
            public Vector3 axisOfRotation { get { return this.m_AxisOfRotation; } set { this.m_AxisOfRotation = value; } }
            public float startSize { get { return this.m_Size3D.x; } set { this.m_Size3D = new Vector3(value, value, value); } }
            public float size { get { return this.m_Size3D.x; } set { this.m_Size3D = new Vector3(value, value, value); } }
            public Vector3 startSize3D { get { return this.m_Size3D; } set { this.m_Size3D = value; } }
            public float rotation { get { return this.m_Rotation3D.z; } set { this.m_Rotation3D = new Vector3(0f, 0f, value); } }
            public Vector3 rotation3D { get { return this.m_Rotation3D; } set { this.m_Rotation3D = value; } }
            public float angularVelocity { get { return this.m_AngularVelocity; } set { this.m_AngularVelocity = value; } }

        }

        public struct EmitParams
        {
            internal bool m_UsePosition, m_UseVelocity, m_UseLifetime, m_UseSize, m_UseColor, m_UseRotation, m_UseAngular;
            internal Particle m_Particle;

            public Vector3 position { get { return this.m_Particle.position; } set { this.m_Particle.position = value; this.m_UsePosition = true; } }
            public Vector3 velocity { get { return this.m_Particle.velocity; } set { this.m_Particle.velocity = value; this.m_UseVelocity = true; } }
            public float startLifetime { get { return this.m_Particle.startLifetime; } set { this.m_Particle.startLifetime = value; this.m_UseLifetime = true; } }
            public float startSize { get { return this.m_Particle.startSize; } set { this.m_Particle.startSize = value; this.m_UseSize = true; } }
            public Vector3 startSize3D { get { return this.m_Particle.startSize3D; } set { this.m_Particle.startSize3D = value; this.m_UseSize = true; } }
            public Color32 startColor { get { return this.m_Particle.startColor; } set { this.m_Particle.startColor = value; this.m_UseColor = true; } }
            public float rotation { get { return this.m_Particle.rotation; } set { this.m_Particle.rotation = value; this.m_UseRotation = true; } }
            public Vector3 rotation3D { get { return this.m_Particle.rotation3D; } set { this.m_Particle.rotation3D = value; this.m_UseRotation = true; } }
            public Vector3 axisOfRotation { get { return this.m_Particle.axisOfRotation; } set { this.m_Particle.axisOfRotation = value; } }
            public float angularVelocity { get { return this.m_Particle.angularVelocity; } set { this.m_Particle.angularVelocity = value; this.m_UseAngular = true; } }
            public uint randomSeed { get { return this.m_Particle.randomSeed; } set { this.m_Particle.randomSeed = value; } }

        }

        // ---- the settings, held by the system; the modules read and write them ----

        [Serializable]
        internal sealed class Settings
        {
            public float duration = 5f;
            public bool loop = true;
            public bool prewarm;
            public MinMaxCurve startDelay = 0f;
            public MinMaxCurve startLifetime = 5f;
            public MinMaxCurve startSpeed = 5f;
            public MinMaxCurve startSize = 1f;
            public MinMaxCurve startRotation = 0f;
            public MinMaxGradient startColor = Color.white;
            public MinMaxCurve gravityModifier = 0f;
            public ParticleSystemSimulationSpace simulationSpace;
            public float simulationSpeed = 1f;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public bool playOnAwake = true;
            public int maxParticles = 1000;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f;
            public MinMaxCurve rateOverDistance = 0f;
            public bool shapeEnabled = true;
            public ParticleSystemShapeType shapeType = ParticleSystemShapeType.Cone;
            public float radius = 1f, angle = 25f, arc = 360f;
            public Vector3 shapePosition, shapeRotation, shapeScale = Vector3.one;
            public bool colorEnabled;
            public MinMaxGradient colorOverLifetime = Color.white;
            public bool sizeEnabled;
            public MinMaxCurve sizeOverLifetime = 1f;
            public bool velocityEnabled;
            public MinMaxCurve velX = 0f, velY = 0f, velZ = 0f;
            public ParticleSystemSimulationSpace velSpace;
            public bool texSheetEnabled;
        }

        internal readonly Settings m_Settings = new Settings();
        [NonSerialized] private readonly List<Particle> m_Particles = new List<Particle>();
        private bool m_Playing;
        private bool m_Paused;
        private bool m_Emitting;
        private float m_Time;

        public struct MainModule
        {
            private readonly Settings s;
            internal MainModule(ParticleSystem ps) { this.s = ps.m_Settings; }
            public float duration { get { return this.s.duration; } set { this.s.duration = value; } }
            public bool loop { get { return this.s.loop; } set { this.s.loop = value; } }
            public bool prewarm { get { return this.s.prewarm; } set { this.s.prewarm = value; } }
            public MinMaxCurve startDelay { get { return this.s.startDelay; } set { this.s.startDelay = value; } }
            public MinMaxCurve startLifetime { get { return this.s.startLifetime; } set { this.s.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return this.s.startSpeed; } set { this.s.startSpeed = value; } }
            public MinMaxCurve startSize { get { return this.s.startSize; } set { this.s.startSize = value; } }
            public MinMaxCurve startRotation { get { return this.s.startRotation; } set { this.s.startRotation = value; } }
            public MinMaxGradient startColor { get { return this.s.startColor; } set { this.s.startColor = value; } }
            public MinMaxCurve gravityModifier { get { return this.s.gravityModifier; } set { this.s.gravityModifier = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return this.s.simulationSpace; } set { this.s.simulationSpace = value; } }
            public float simulationSpeed { get { return this.s.simulationSpeed; } set { this.s.simulationSpeed = value; } }
            public ParticleSystemScalingMode scalingMode { get { return this.s.scalingMode; } set { this.s.scalingMode = value; } }
            public bool playOnAwake { get { return this.s.playOnAwake; } set { this.s.playOnAwake = value; } }
            public int maxParticles { get { return this.s.maxParticles; } set { this.s.maxParticles = Math.Max(0, value); } }
        }

        public struct EmissionModule
        {
            private readonly Settings s;
            internal EmissionModule(ParticleSystem ps) { this.s = ps.m_Settings; }
            public bool enabled { get { return this.s.emissionEnabled; } set { this.s.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return this.s.rateOverTime; } set { this.s.rateOverTime = value; } }
            public MinMaxCurve rateOverDistance { get { return this.s.rateOverDistance; } set { this.s.rateOverDistance = value; } }
            public MinMaxCurve rate { get { return this.s.rateOverTime; } set { this.s.rateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly Settings s;
            internal ShapeModule(ParticleSystem ps) { this.s = ps.m_Settings; }
            public bool enabled { get { return this.s.shapeEnabled; } set { this.s.shapeEnabled = value; } }
            public ParticleSystemShapeType shapeType { get { return this.s.shapeType; } set { this.s.shapeType = value; } }
            public float radius { get { return this.s.radius; } set { this.s.radius = value; } }
            public float angle { get { return this.s.angle; } set { this.s.angle = value; } }
            public float arc { get { return this.s.arc; } set { this.s.arc = value; } }
            public Vector3 position { get { return this.s.shapePosition; } set { this.s.shapePosition = value; } }
            public Vector3 rotation { get { return this.s.shapeRotation; } set { this.s.shapeRotation = value; } }
            public Vector3 scale { get { return this.s.shapeScale; } set { this.s.shapeScale = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly Settings s;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.s = ps.m_Settings; }
            public bool enabled { get { return this.s.colorEnabled; } set { this.s.colorEnabled = value; } }
            public MinMaxGradient color { get { return this.s.colorOverLifetime; } set { this.s.colorOverLifetime = value; } }
        }

        public struct SizeOverLifetimeModule
        {
            private readonly Settings s;
            internal SizeOverLifetimeModule(ParticleSystem ps) { this.s = ps.m_Settings; }
            public bool enabled { get { return this.s.sizeEnabled; } set { this.s.sizeEnabled = value; } }
            public MinMaxCurve size { get { return this.s.sizeOverLifetime; } set { this.s.sizeOverLifetime = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly Settings s;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { this.s = ps.m_Settings; }
            public bool enabled { get { return this.s.velocityEnabled; } set { this.s.velocityEnabled = value; } }
            public MinMaxCurve x { get { return this.s.velX; } set { this.s.velX = value; } }
            public MinMaxCurve y { get { return this.s.velY; } set { this.s.velY = value; } }
            public MinMaxCurve z { get { return this.s.velZ; } set { this.s.velZ = value; } }
            public ParticleSystemSimulationSpace space { get { return this.s.velSpace; } set { this.s.velSpace = value; } }
        }

        public struct TextureSheetAnimationModule
        {
            private readonly Settings s;
            internal TextureSheetAnimationModule(ParticleSystem ps) { this.s = ps.m_Settings; }
            public bool enabled { get { return this.s.texSheetEnabled; } set { this.s.texSheetEnabled = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
        public SizeOverLifetimeModule sizeOverLifetime { get { return new SizeOverLifetimeModule(this); } }

        // ---- state ----

        public bool isPlaying { get { return this.m_Playing && !this.m_Paused; } }
        public bool IsAlive() { return this.IsAlive(true); }
        public bool IsAlive(bool withChildren) { return this.m_Playing || this.m_Particles.Count > 0 || (withChildren && this.Children().Exists(c => c.IsAlive(false))); }
        public int particleCount { get { return this.m_Particles.Count; } }
        public float time { get { return this.m_Time; } set { this.m_Time = value; } }
        public uint randomSeed { get; set; }

        // Legacy shortcuts of the main and emission modules.
        public float duration { get { return this.m_Settings.duration; } }
        public bool loop { get { return this.m_Settings.loop; } set { this.m_Settings.loop = value; } }
        public float startLifetime { get { return this.m_Settings.startLifetime.constant; } set { this.m_Settings.startLifetime = value; } }
        public float startSize { get { return this.m_Settings.startSize.constant; } set { this.m_Settings.startSize = value; } }
        public float startSpeed { get { return this.m_Settings.startSpeed.constant; } set { this.m_Settings.startSpeed = value; } }
        public Color startColor { get { return this.m_Settings.startColor.color; } set { this.m_Settings.startColor = value; } }
        public int maxParticles { get { return this.m_Settings.maxParticles; } set { this.m_Settings.maxParticles = value; } }
        public ParticleSystemSimulationSpace simulationSpace { get { return this.m_Settings.simulationSpace; } set { this.m_Settings.simulationSpace = value; } }

        private List<ParticleSystem> Children()
        {
            var list = new List<ParticleSystem>(this.GetComponentsInChildren<ParticleSystem>(true));
            list.Remove(this);
            return list;
        }

        public void Play() { this.Play(true); }

        public void Play(bool withChildren)
        {
            this.m_Playing = true;
            this.m_Paused = false;
            this.m_Emitting = true;
            if (withChildren) foreach (var c in this.Children()) c.Play(false);
        }

        public void Pause() { this.Pause(true); }

        public void Pause(bool withChildren)
        {
            if (this.m_Playing) this.m_Paused = true;
            if (withChildren) foreach (var c in this.Children()) c.Pause(false);
        }

        public void Stop() { this.Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { this.Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            this.m_Playing = false;
            this.m_Paused = false;
            this.m_Emitting = false;
            this.m_Time = 0f;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) this.m_Particles.Clear();
            if (withChildren) foreach (var c in this.Children()) c.Stop(false, stopBehavior);
        }

        public void Clear() { this.Clear(true); }

        public void Clear(bool withChildren)
        {
            this.m_Particles.Clear();
            if (withChildren) foreach (var c in this.Children()) c.Clear(false);
        }

        /// <summary>Emits count particles with the system's start values at its position.</summary>
        public void Emit(int count)
        {
            this.Emit(new EmitParams(), count);
        }

        public void Emit(EmitParams emitParams, int count)
        {
            var s = this.m_Settings;
            for (int i = 0; i < count && this.m_Particles.Count < s.maxParticles; i++)
            {
                var p = emitParams.m_Particle;
                if (!emitParams.m_UsePosition) p.position = s.simulationSpace == ParticleSystemSimulationSpace.World ? this.transform.position : Vector3.zero;
                // Every particle starts along +Z at startSpeed, with no position or direction from
                // the shape module, unlike Unity, which places and aims particles by that module.
                if (!emitParams.m_UseVelocity) p.velocity = Vector3.forward * s.startSpeed.Evaluate(0f);
                // Evaluate(0f) uses a lerp factor of 1, so a two-constant start value always
                // yields its maximum, whereas Unity picks a random value between the two for each
                // particle.
                if (!emitParams.m_UseLifetime) p.startLifetime = s.startLifetime.Evaluate(0f);
                if (!emitParams.m_UseSize) p.startSize = s.startSize.Evaluate(0f);
                if (!emitParams.m_UseColor) p.startColor = s.startColor.Evaluate(0f);
                if (!emitParams.m_UseRotation) p.rotation = s.startRotation.Evaluate(0f) * Mathf.Rad2Deg;
                // The random seed stays as given (0 unless set in EmitParams), while Unity gives
                // each emitted particle its own seed.
                p.remainingLifetime = p.startLifetime;
                this.m_Particles.Add(p);
            }
        }

        public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
        {
            var e = new EmitParams { position = position, velocity = velocity, startSize = size, startLifetime = lifetime, startColor = color };
            this.Emit(e, 1);
        }

        public int GetParticles(Particle[] particles)
        {
            if (particles == null) throw new ArgumentNullException("particles");
            int n = Math.Min(particles.Length, this.m_Particles.Count);
            for (int i = 0; i < n; i++) particles[i] = this.m_Particles[i];
            return n;
        }

        public int GetParticles(Particle[] particles, int size) { return this.GetParticles(particles, size, 0); }

        public int GetParticles(Particle[] particles, int size, int offset)
        {
            int n = Math.Max(0, Math.Min(Math.Min(size, particles.Length), this.m_Particles.Count - offset));
            for (int i = 0; i < n; i++) particles[i] = this.m_Particles[offset + i];
            return n;
        }

        /// <summary>Replaces the live particles with the first size ones given (dead ones dropped).</summary>
        public void SetParticles(Particle[] particles) { this.SetParticles(particles, particles != null ? particles.Length : 0); }

        public void SetParticles(Particle[] particles, int size)
        {
            this.m_Particles.Clear();
            int n = Math.Min(Math.Min(size, particles != null ? particles.Length : 0), this.m_Settings.maxParticles);
            for (int i = 0; i < n; i++)
                if (particles[i].remainingLifetime > 0f) this.m_Particles.Add(particles[i]);
        }

        public void SetParticles(Particle[] particles, int size, int offset)
        {
            for (int i = 0; i < size && offset + i < this.m_Particles.Count && i < particles.Length; i++) this.m_Particles[offset + i] = particles[i];
        }

        /// <summary>Moves time on by t seconds: particles age and move; dead ones go.</summary>
        public void Simulate(float t) { this.Simulate(t, true, true); }
        public void Simulate(float t, bool withChildren) { this.Simulate(t, withChildren, true); }

        /// <summary>
        /// Unlike Unity, this emits nothing new and ignores gravity, simulationSpeed, looping and
        /// the over-lifetime modules; it only ages existing particles and moves them by their own
        /// velocity.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) { this.m_Time = 0f; }
            this.m_Time += t;
            for (int i = this.m_Particles.Count - 1; i >= 0; i--)
            {
                var p = this.m_Particles[i];
                p.remainingLifetime -= t;
                if (p.remainingLifetime <= 0f) { this.m_Particles.RemoveAt(i); continue; }
                p.position += p.velocity * t;
                p.rotation += p.angularVelocity * t;
                this.m_Particles[i] = p;
            }
            this.m_Paused = true;
            this.m_Playing = true;
            if (withChildren) foreach (var c in this.Children()) c.Simulate(t, false, restart);
        }

    }
}

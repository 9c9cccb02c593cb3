// Stand-in for the Unity engine (UnityEngine): written from the game's calls; not Unity's code.
// Random (seedable xorshift state), AnimationCurve/Keyframe (Hermite evaluation), Gradient.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State
        {
            [SerializeField] internal int s0;
            [SerializeField] internal int s1;
            [SerializeField] internal int s2;
            [SerializeField] internal int s3;
        }

        static uint x, y, z, w;
        static readonly object gate = new object();

        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            lock (gate)
            {
                x = (uint)seed;
                y = x * 1812433253u + 1u;
                z = y * 1812433253u + 1u;
                w = z * 1812433253u + 1u;
            }
        }

        [Obsolete("Deprecated. Use InitState() function or Random.state property instead.")]
        public static int seed { get => (int)x; set => InitState(value); }

        public static State state
        {
            get { lock (gate) return new State { s0 = (int)x, s1 = (int)y, s2 = (int)z, s3 = (int)w }; }
            set { lock (gate) { x = (uint)value.s0; y = (uint)value.s1; z = (uint)value.s2; w = (uint)value.s3; } }
        }

        static uint Next()
        {
            lock (gate)
            {
                uint t = x ^ (x << 11);
                x = y; y = z; z = w;
                w = w ^ (w >> 19) ^ t ^ (t >> 8);
                return w;
            }
        }

        /// <summary>A random float in [0, 1] (both ends included, as in Unity).</summary>
        public static float value => (Next() & 0x7FFFFFu) / 8388607f;

        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive)
                return minInclusive + (int)(Next() % (uint)((long)maxExclusive - minInclusive));
            return maxExclusive + 1 + (int)(Next() % (uint)((long)minInclusive - maxExclusive));
        }

    }

    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1,
    }

    public enum WeightedMode { None = 0, In = 1, Out = 2, Both = 3 }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public float inWeight;
        public float outWeight;
        public WeightedMode weightedMode;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
            inWeight = 1f / 3f; outWeight = 1f / 3f; weightedMode = WeightedMode.None;
        }
        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
            : this(time, value, inTangent, outTangent) { this.inWeight = inWeight; this.outWeight = outWeight; }
    }

    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        [SerializeField, UnityEngine.Serialization.FormerlySerializedAs("keys")] Keyframe[] m_Curve = new Keyframe[0];
        [SerializeField, UnityEngine.Serialization.FormerlySerializedAs("preWrapMode")] WrapMode m_PreInfinity = WrapMode.ClampForever;
        [SerializeField, UnityEngine.Serialization.FormerlySerializedAs("postWrapMode")] WrapMode m_PostInfinity = WrapMode.ClampForever;

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys
        {
            get => (Keyframe[])(m_Curve ?? new Keyframe[0]).Clone();
            set { m_Curve = (Keyframe[])(value ?? new Keyframe[0]).Clone(); Array.Sort(m_Curve, (a, b) => a.time.CompareTo(b.time)); }
        }
        public Keyframe this[int index] => m_Curve[index];
        public int length => m_Curve?.Length ?? 0;
        public WrapMode preWrapMode { get => m_PreInfinity; set => m_PreInfinity = value; }
        public WrapMode postWrapMode { get => m_PostInfinity; set => m_PostInfinity = value; }

        public float Evaluate(float time)
        {
            var k = m_Curve;
            if (k == null || k.Length == 0) return 0f;
            if (k.Length == 1) return k[0].value;
            float start = k[0].time, end = k[k.Length - 1].time, len = end - start;
            if (time < start)
            {
                switch (m_PreInfinity)
                {
                    case WrapMode.Loop: time = start + Mathf.Repeat(time - start, len); break;
                    case WrapMode.PingPong: time = start + Mathf.PingPong(time - start, len); break;
                    default: return k[0].value;
                }
            }
            else if (time > end)
            {
                switch (m_PostInfinity)
                {
                    case WrapMode.Loop: time = start + Mathf.Repeat(time - start, len); break;
                    case WrapMode.PingPong: time = start + Mathf.PingPong(time - start, len); break;
                    default: return k[k.Length - 1].value;
                }
            }
            int i = 0;
            while (i < k.Length - 2 && time > k[i + 1].time) i++;
            var a = k[i];
            var b = k[i + 1];
            float dt = b.time - a.time;
            if (dt <= 0f) return b.value;
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
            // Key weights (inWeight, outWeight, weightedMode) are ignored here, so every segment
            // is a plain cubic Hermite; Unity bends weighted keys by their weights, so weighted
            // curves evaluate differently there.
            float t = (time - a.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            float h00 = 2 * t3 - 3 * t2 + 1, h10 = t3 - 2 * t2 + t, h01 = -2 * t3 + 3 * t2, h11 = t3 - t2;
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0.0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0.0f));
        }

        public bool Equals(AnimationCurve other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            if (length != other.length || m_PreInfinity != other.m_PreInfinity || m_PostInfinity != other.m_PostInfinity) return false;
            for (int i = 0; i < length; i++) if (!m_Curve[i].Equals(other.m_Curve[i])) return false;
            return true;
        }
        public override bool Equals(object o) => o is AnimationCurve c && Equals(c);
        public override int GetHashCode() => length;
    }

    public enum GradientMode { Blend = 0, Fixed = 1 }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient : IEquatable<Gradient>
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        [SerializeField] GradientMode m_Mode = GradientMode.Blend;

        public GradientColorKey[] colorKeys { get => (GradientColorKey[])m_ColorKeys.Clone(); set { m_ColorKeys = Sorted(value); } }
        public GradientAlphaKey[] alphaKeys { get => (GradientAlphaKey[])m_AlphaKeys.Clone(); set { m_AlphaKeys = Sorted(value); } }
        public GradientMode mode { get => m_Mode; set => m_Mode = value; }

        static GradientColorKey[] Sorted(GradientColorKey[] keys) { var k = (GradientColorKey[])(keys ?? new GradientColorKey[0]).Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); return k; }
        static GradientAlphaKey[] Sorted(GradientAlphaKey[] keys) { var k = (GradientAlphaKey[])(keys ?? new GradientAlphaKey[0]).Clone(); Array.Sort(k, (a, b) => a.time.CompareTo(b.time)); return k; }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            var ck = m_ColorKeys;
            if (ck != null && ck.Length > 0)
            {
                if (time <= ck[0].time) c = ck[0].color;
                else if (time >= ck[ck.Length - 1].time) c = ck[ck.Length - 1].color;
                else
                    for (int i = 0; i < ck.Length - 1; i++)
                        if (time <= ck[i + 1].time)
                        {
                            if (m_Mode == GradientMode.Fixed) { c = ck[i + 1].color; break; }
                            float t = Mathf.InverseLerp(ck[i].time, ck[i + 1].time, time);
                            c = Color.Lerp(ck[i].color, ck[i + 1].color, t);
                            break;
                        }
            }
            float a = 1f;
            var ak = m_AlphaKeys;
            if (ak != null && ak.Length > 0)
            {
                if (time <= ak[0].time) a = ak[0].alpha;
                else if (time >= ak[ak.Length - 1].time) a = ak[ak.Length - 1].alpha;
                else
                    for (int i = 0; i < ak.Length - 1; i++)
                        if (time <= ak[i + 1].time)
                        {
                            if (m_Mode == GradientMode.Fixed) { a = ak[i + 1].alpha; break; }
                            a = Mathf.Lerp(ak[i].alpha, ak[i + 1].alpha, Mathf.InverseLerp(ak[i].time, ak[i + 1].time, time));
                            break;
                        }
            }
            c.a = a;
            return c;
        }

        /// <summary>
        /// Only the same instance counts as equal in this stub; Unity's Gradient also compares keys
        /// and mode, so two separate gradients with equal content are equal there.
        /// </summary>
        public bool Equals(Gradient other) => other is object && ReferenceEquals(this, other);
    }
}

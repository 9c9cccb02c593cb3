// Stand-in for the ME library (ME.Ease, the easing functions of its tweener): written from the game's calls; not the library's code.
using System;

namespace ME {

    /// <summary>An easing curve: maps progress t in [0, 1] to eased progress.</summary>
    public class EaseFunction {

        private readonly Func<float, float> curve;

        public EaseFunction(Func<float, float> curve) {
            this.curve = curve;
        }

        public float Evaluate(float t) {
            return this.curve(t);
        }

        /// <summary>The value at progress t of a move that starts at from and changes by change.</summary>
        public float interpolate(float from, float change, float t) {
            return from + change * this.curve(t);
        }

    }

    public static class Ease {

        public enum Type {
            Linear,
            InQuad, OutQuad, InOutQuad,
            InCubic, OutCubic, InOutCubic,
            InQuart, OutQuart, InOutQuart,
            InQuint, OutQuint, InOutQuint,
            InSine, OutSine, InOutSine,
            InExpo, OutExpo, InOutExpo,
            InCirc, OutCirc, InOutCirc,
            InElastic, OutElastic, InOutElastic,
            InBack, OutBack, InOutBack,
            InBounce, OutBounce, InOutBounce,
        }

        private const float PI = (float)Math.PI;
        private const float Back = 1.70158f;

        private static float Pow(float a, float b) { return (float)Math.Pow(a, b); }
        private static float Sin(float a) { return (float)Math.Sin(a); }
        private static float Cos(float a) { return (float)Math.Cos(a); }
        private static float Sqrt(float a) { return (float)Math.Sqrt(a); }

        private static Func<float, float> InOut(Func<float, float> @in) {
            return t => t < 0.5f ? @in(t * 2f) * 0.5f : 1f - @in((1f - t) * 2f) * 0.5f;
        }

        private static Func<float, float> Out(Func<float, float> @in) {
            return t => 1f - @in(1f - t);
        }

        private static float ElasticIn(float t) {
            if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
            return -Pow(2f, 10f * (t - 1f)) * Sin((t - 1.075f) * (2f * PI) / 0.3f);
        }

        private static float BounceOut(float t) {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        private static readonly Func<float, float> quad = t => t * t;
        private static readonly Func<float, float> cubic = t => t * t * t;
        private static readonly Func<float, float> quart = t => t * t * t * t;
        private static readonly Func<float, float> quint = t => t * t * t * t * t;
        private static readonly Func<float, float> sine = t => 1f - Cos(t * PI * 0.5f);
        private static readonly Func<float, float> expo = t => t <= 0f ? 0f : Pow(2f, 10f * (t - 1f));
        private static readonly Func<float, float> circ = t => 1f - Sqrt(Math.Max(0f, 1f - t * t));
        private static readonly Func<float, float> back = t => t * t * ((Back + 1f) * t - Back);
        private static readonly Func<float, float> bounce = Out(BounceOut);

        public static EaseFunction Linear { get; } = new EaseFunction(t => t);
        public static EaseFunction InQuad { get; } = new EaseFunction(quad);
        public static EaseFunction OutQuad { get; } = new EaseFunction(Out(quad));
        public static EaseFunction InOutQuad { get; } = new EaseFunction(InOut(quad));
        public static EaseFunction InCubic { get; } = new EaseFunction(cubic);
        public static EaseFunction OutCubic { get; } = new EaseFunction(Out(cubic));
        public static EaseFunction InOutCubic { get; } = new EaseFunction(InOut(cubic));
        public static EaseFunction InQuart { get; } = new EaseFunction(quart);
        public static EaseFunction OutQuart { get; } = new EaseFunction(Out(quart));
        public static EaseFunction InOutQuart { get; } = new EaseFunction(InOut(quart));
        public static EaseFunction InQuint { get; } = new EaseFunction(quint);
        public static EaseFunction OutQuint { get; } = new EaseFunction(Out(quint));
        public static EaseFunction InOutQuint { get; } = new EaseFunction(InOut(quint));
        public static EaseFunction InSine { get; } = new EaseFunction(sine);
        public static EaseFunction OutSine { get; } = new EaseFunction(Out(sine));
        public static EaseFunction InOutSine { get; } = new EaseFunction(InOut(sine));
        public static EaseFunction InExpo { get; } = new EaseFunction(expo);
        public static EaseFunction OutExpo { get; } = new EaseFunction(Out(expo));
        public static EaseFunction InOutExpo { get; } = new EaseFunction(InOut(expo));
        public static EaseFunction InCirc { get; } = new EaseFunction(circ);
        public static EaseFunction OutCirc { get; } = new EaseFunction(Out(circ));
        public static EaseFunction InOutCirc { get; } = new EaseFunction(InOut(circ));
        public static EaseFunction InElastic { get; } = new EaseFunction(ElasticIn);
        public static EaseFunction OutElastic { get; } = new EaseFunction(Out(ElasticIn));
        public static EaseFunction InOutElastic { get; } = new EaseFunction(InOut(ElasticIn));
        public static EaseFunction InBack { get; } = new EaseFunction(back);
        public static EaseFunction OutBack { get; } = new EaseFunction(Out(back));
        public static EaseFunction InOutBack { get; } = new EaseFunction(InOut(back));
        public static EaseFunction InBounce { get; } = new EaseFunction(bounce);
        public static EaseFunction OutBounce { get; } = new EaseFunction(BounceOut);
        public static EaseFunction InOutBounce { get; } = new EaseFunction(InOut(bounce));

        public static EaseFunction GetByType(Type type) {
            switch (type) {
                case Type.InQuad: return InQuad;
                case Type.OutQuad: return OutQuad;
                case Type.InOutQuad: return InOutQuad;
                case Type.InCubic: return InCubic;
                case Type.OutCubic: return OutCubic;
                case Type.InOutCubic: return InOutCubic;
                case Type.InQuart: return InQuart;
                case Type.OutQuart: return OutQuart;
                case Type.InOutQuart: return InOutQuart;
                case Type.InQuint: return InQuint;
                case Type.OutQuint: return OutQuint;
                case Type.InOutQuint: return InOutQuint;
                case Type.InSine: return InSine;
                case Type.OutSine: return OutSine;
                case Type.InOutSine: return InOutSine;
                case Type.InExpo: return InExpo;
                case Type.OutExpo: return OutExpo;
                case Type.InOutExpo: return InOutExpo;
                case Type.InCirc: return InCirc;
                case Type.OutCirc: return OutCirc;
                case Type.InOutCirc: return InOutCirc;
                case Type.InElastic: return InElastic;
                case Type.OutElastic: return OutElastic;
                case Type.InOutElastic: return InOutElastic;
                case Type.InBack: return InBack;
                case Type.OutBack: return OutBack;
                case Type.InOutBack: return InOutBack;
                case Type.InBounce: return InBounce;
                case Type.OutBounce: return OutBounce;
                case Type.InOutBounce: return InOutBounce;
            }
            return Linear;
        }

    }

}

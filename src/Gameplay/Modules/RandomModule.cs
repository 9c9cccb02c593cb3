/*
 * Supplies gameplay randomness. The static Random forwards to the current battle's RandomModule,
 * which wraps a System.Random. BeginTick reseeds it with the tick number, so the values drawn in a
 * tick depend only on that tick and on the order of the calls.
 */
using System;
using UnityEngine;
using BRINOLIO.Extensions;

namespace BRINOLIO.Gameplay.Modules {

	public static class Random {

		public static float GetFloat(float min, float max) {
			return Battle.current.random.GetFloat(min, max);
		}

		public static int GetInt(int min, int max) {
			return Battle.current.random.GetInt(min, max);
		}

		public static Vector2 GetVector2(Vector2 min, Vector2 max) {
			return Battle.current.random.GetVector2(min, max);
		}

		public static Vector3 GetVector3(Vector3 min, Vector3 max) {
			return Battle.current.random.GetVector3(min, max);
		}

		public static Vector2 InsideUnitCircle() {
			return Battle.current.random.InsideUnitCircle();
		}

	}

	public static class RandomExt {

		/// <summary>
		/// Scales NextDouble's [0, 1) range onto [minimum, maximum); for example, 0.5 with 2 and 6
		/// gives 4.
		/// </summary>
		public static float NextFloat(this System.Random random, float minimum, float maximum) {
			return (float)(random.NextDouble() * (maximum - minimum) + minimum);
		}

	}
    public class RandomModule : ModuleBase {

		public class Values : ValuesBase {

			public Values() : base() {
			}

			public void CopyFrom(Values other) {
			}

		}

		public Values values {
			get { return Battle.current.currentState.random.values; }
		}

		System.Random random;

		public RandomModule(Battle battle, UI.Gameplay.Gameplay.GameplayComponent root) : base(battle, root) {
			this.Reset(0);
		}

        /// <summary>
        /// Reseeds from the tick, truncated to int, so replaying the same tick with the same calls
        /// repeats the same values.
        /// </summary>
        public void BeginTick(long tick) {
			this.Reset((int)tick);
        }

        float GetFloatValue() {
			return this.random.NextFloat(0f, 1f);
		}

		/// <summary>
		/// Angle and radius are both uniform, so points are denser near the centre than near the
		/// edge.
		/// </summary>
		public Vector2 InsideUnitCircle() {
			float a = this.GetFloat(0f, 1f);
			float r = this.GetFloat(0f, 1f);
			float theta = 2 * a * Mathf.PI;
			float length = r;
			float x = length * Mathf.Cos(theta);
			float y = length * Mathf.Sin(theta);
			return new Vector2(x, y);
		}

		public int GetInt(int min, int max) {
			// max is exclusive; every value in [min, max) is equally likely.
			return this.random.Next(min, max);
		}

		/// <summary>
		/// The fraction is in [0, 1), so max itself is not reached when min &lt; max.
		/// </summary>
		public float GetFloat(float min, float max) {
			return Mathf.Lerp(min, max, this.GetFloatValue());
		}

		public Vector3 GetVector3(Vector3 min, Vector3 max) {
			return new Vector3(this.GetFloat(min.x, max.x), this.GetFloat(min.y, max.y), this.GetFloat(min.z, max.z));
		}

		public Vector2 GetVector2(Vector2 min, Vector2 max) {
			return new Vector2(this.GetFloat(min.x, max.x), this.GetFloat(min.y, max.y));
		}

		public void Reset(int seed) {
			this.random = new System.Random(seed);
		}

		public override void AdvanceTick(float deltaTime) {
			
		}

		public override void Update(float deltaTime) {
        }

	}

}

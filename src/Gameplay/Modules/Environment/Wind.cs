/*
 * Simulates wind that alternates between an idle phase and a blow phase, each lasting a random
 * time drawn from the battle's random source within the configured bounds. All state lives in
 * environment.values.wind, so it travels with the environment module's values. Each blow turns the
 * direction one step of eight, picks a random strength and plays the activation sound;
 * GetWindMultiplier tells how strongly the wind pushes along a given direction.
 */
using System;
using BRINOLIO.Database.Map;
using BRINOLIO.Extensions;
using BRINOLIO.Managers;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Environment
{
	public class Wind
	{
		public class Values : ValuesBase
		{
			public Vector2   force;
			public float     blowTimer;
			public float     idleTimer;
			public int       visualDirectionIndex;
			public int       activeDirectionIndex;

			public void CopyFrom(Values values)
			{
				force                = values.force;
				blowTimer            = values.blowTimer;
				idleTimer            = values.idleTimer;
				visualDirectionIndex = values.visualDirectionIndex;
				activeDirectionIndex = values.activeDirectionIndex;
			}
		}

		public readonly MapEnvironmentModule.Wind parameters;

		public readonly Module environment;
		
		public Values values => environment.values.wind;

		public Vector2 force
		{
			get => values.force;
			private set => values.force = value;
		}

		public float blowTimer
		{
			get => values.blowTimer;
			private set => values.blowTimer = value;
		}

		public float idleTimer
		{
			get => values.idleTimer;
			private set => values.idleTimer = value;
		}

		public int visualDirectionIndex
		{
			get => values.visualDirectionIndex;
			private set => values.visualDirectionIndex = value;
		}

		public int activeDirectionIndex
		{
			get => values.activeDirectionIndex;
			private set => values.activeDirectionIndex = value;
		}

		public Wind(Module module, MapEnvironmentModule.Wind wind)
		{
			environment = module;
			parameters = wind;
			SetupIdleTime();
		}

		private void SetupIdleTime()
		{
			idleTimer = Battle.current.random.GetFloat(parameters.minIdleDuration, parameters.maxIdleDuration);
			// -1 marks that no wind is shown during idle.
			visualDirectionIndex = -1;
		}

		private void SetupBlow()
		{
			blowTimer = Battle.current.random.GetFloat(parameters.minBlowDuration, parameters.maxBlowDuration);
			// The direction steps 45 degrees per blow: index 2 gives rad π/2 and force (scaler,
			// 0), index 0 gives (0, scaler).
			activeDirectionIndex = (activeDirectionIndex + 1) % 8;
			var rad = (float) System.Math.PI * activeDirectionIndex / 4f;
			visualDirectionIndex = activeDirectionIndex;
			
			var scaler             = Battle.current.random.GetFloat(parameters.minWindForceCoeffecient,
			                                                        parameters.maxWindForceCoeffecient);
			
			var scalerSinComponent = scaler * Mathf.Sin(rad);
			var scalerCorComponent = scaler * Mathf.Cos(rad);
			
			force = new Vector2(scalerSinComponent, scalerCorComponent);

			AudioManager.Play(parameters.sfxOnActivate);
			Debug.Log(
				"SetupBlow = " + blowTimer + "; force = " + force + "; direction = " + visualDirectionIndex);
		}

		public void AdvanceTick(float deltaTime)
		{
			if (!parameters.isEnabled) return;
			UpdateWind(deltaTime);
		}

		private void UpdateWind(float deltaTime)
		{
			// Only one timer counts down at a time, idle first, and the end of either phase starts
			// the other.
			if (idleTimer > 0f)
			{
				idleTimer -= deltaTime;
				if (idleTimer <= 0f)
				{
					SetupBlow();
				}
			}
			else if (blowTimer > 0f)
			{
				blowTimer -= deltaTime;
				if (blowTimer <= 0f)
				{
					SetupIdleTime();
				}
			}
		}

		/// <summary>
		/// Zero outside a blow; otherwise the dot product of the normalized direction with force,
		/// e.g. force (0, 2) gives 2 for direction (0, 5) and -2 for (0, -1).
		/// </summary>
		public float GetWindMultiplier(Vector2 unitDirection)
		{
			if (blowTimer <= 0f) return 0f;
			var dot = Vector2.Dot(unitDirection.normalized, force);
			return dot;
		}
	}
}

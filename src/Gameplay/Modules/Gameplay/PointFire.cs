/*
 * Manages pooled fire particle systems attached to holder objects, plus one-shot despawn effects,
 * all parented under the battle root. Init loads sources from the database and builds pools.
 * Unload cancels tagged tweens, recycles every live instance and clears the pools, and each Init
 * step unloads first. RegisterFire attaches a fire to a holder. UnregisterFire detaches it so its
 * particles can play out, then recycles it after a timed tween.
 */
using System.Collections.Generic;
using BRINOLIO.Database.Managers;
using BRINOLIO.UI.Gameplay.Gameplay;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay
{
	public class PointFire
	{
		private ParticleSystem firePs = null;
		
		/// <summary>
		/// Live fires keyed by holder; there is at most one per holder, because RegisterFire skips
		/// keys already present.
		/// </summary>
		private readonly Dictionary<PointFireHolder, ParticleSystem> pointFires = new Dictionary<PointFireHolder, ParticleSystem>();
		
		/// <summary>
		/// Fires that are stopped but still emitting their last particles, kept so UnloadFire can
		/// recycle them before their tweens complete.
		/// </summary>
		private readonly List<ParticleSystem> stoppingFires = new List<ParticleSystem>();

		/// <summary>
		/// Shared tag on every fire recycle tween, so removeTweens can cancel all of them in one
		/// call.
		/// </summary>
		private readonly object stopFireTweenerTag = new object();

		private readonly object despawnEffectsTag = new object();

		/// <summary>
		/// Despawn instances that have been spawned and not yet recycled.
		/// </summary>
		private readonly List<ParticleSystem> activeDespawnEffects = new List<ParticleSystem>();
		
		/// <summary>
		/// One source per enum value, indexed by casting the effect type to int in
		/// StartDespawnEffect.
		/// </summary>
		private readonly ParticleSystem[] despawnEffects = new ParticleSystem[System.Enum.GetValues(typeof(DespawnEffectHolder.EffectType)).Length];
		
		public PointFire()
		{
			
		}

		public void Init()
		{
			InitFire();
			InitDespawnEffects();
		}

		//------------------------------------------------------------------------------
		private void InitFire()
		{
			var parent = Battle.current.GetRoot();

			// Recycles fires left from a previous Init before the source and pool are replaced.
			this.UnloadFire();
			
			this.firePs = DatabaseManager.GetSource<ParticleSystem>(db => db.fireTrailSource);

			// Without a source, RegisterFire returns early and no fires are shown.
			if (this.firePs == null)
			{
				return;
			}
			
			this.firePs.CreatePool(poolSize: 15, parent: parent.transform);
		}

		private void InitDespawnEffects()
		{
			this.UnloadDespawnEffects();
			
			var parent = Battle.current.GetRoot();

			this.despawnEffects[0] = DatabaseManager.GetSource<ParticleSystem>(db => db.despawnHouseMainSource);
			this.despawnEffects[1] = DatabaseManager.GetSource<ParticleSystem>(db => db.despawnHouseSmallSource);
			this.despawnEffects[3] = DatabaseManager.GetSource<ParticleSystem>(db => db.despawnTowerSource);
			this.despawnEffects[2] = DatabaseManager.GetSource<ParticleSystem>(db => db.despawnSmithySource);
			this.despawnEffects[4] = DatabaseManager.GetSource<ParticleSystem>(db => db.despawnSpecialSource);

			for (var i = 0; i < this.despawnEffects.Length; i++)
			{
				this.despawnEffects[i].CreatePool(poolSize: 2, parent: parent.transform);
			}
		}
		
		//------------------------------------------------------------------------------
		private void UnloadFire()
		{
			// Pending recycle tweens are cancelled before both lists are recycled and cleared.
			TweenerGlobal.gameTimeInstance.removeTweens(tag: stopFireTweenerTag);
			
			foreach (var pair in this.pointFires)
			{
				pair.Value.Recycle();
			}
			
			for (int i = 0; i < this.stoppingFires.Count; i++)
			{
				this.stoppingFires[i].Recycle();
			}
			
			this.pointFires.Clear();
			this.stoppingFires.Clear();
			
			if (this.firePs == null)
			{
				return;
			}
			
			this.firePs.ClearPool();
		}

		private void UnloadDespawnEffects()
		{
			TweenerGlobal.gameTimeInstance.removeTweens(tag: this.despawnEffectsTag);

			for (var i = 0; i < this.activeDespawnEffects.Count; i++)
			{
				var effect = this.activeDespawnEffects[i];
				effect.Stop(withChildren: true);
				effect.Recycle();
			}
			this.activeDespawnEffects.Clear();
			
			for (var i = 0; i < this.despawnEffects.Length; i++)
			{
				this.despawnEffects[i].ClearPool();
				// Slots are cleared here and refilled by InitDespawnEffects.
				this.despawnEffects[i] = null;
			}
		}

		public void Unload()
		{
			this.UnloadFire();
			this.UnloadDespawnEffects();
		}

		//------------------------------------------------------------------------------
		public void RegisterFire(PointFireHolder holder)
		{
			if (this.firePs == null)
			{
				return;
			}
			
			if (this.pointFires.ContainsKey(holder))
			{
				return;
			}
			
			// The fire spawns at the holder, then is reparented with a zero local offset so it
			// follows the holder as it moves.
			var ps = this.firePs.Spawn(position: holder.transform.position);
			ps.transform.SetParent(holder.transform);
			ps.transform.localPosition = Vector3.zero;
			ps.Play(withChildren: true);
			this.pointFires[holder] = ps;
		}

		public void UnregisterFire(PointFireHolder holder)
		{
			ParticleSystem effect;
			// Holders that were never registered or are already unregistered are ignored, so Stop
			// may be called repeatedly.
			if (!this.pointFires.TryGetValue(holder, out effect))
			{
				return;
			}
			if (effect != null)
			{
				var root = Battle.current.GetRoot();
				effect.Stop(withChildren: true);
				var pos = effect.transform.position;
				// Moved to the root while keeping its world position, so particles already emitted
				// finish in place even if the holder is disabled.
				effect.SetParent(parent: root.transform, worldPositionStays: true);
				effect.transform.position = pos;

				this.stoppingFires.Add(effect);
				
				// Recycle delay is the main duration plus the constant start delay plus 1 s; for
				// example, 2 + 0.5 + 1 = 3.5 s of game time.
				TweenerGlobal.gameTimeInstance.addTween(this, effect.main.duration + effect.main.startDelay.constant + 1f, 0, 0)
					.tag(tag: this.stopFireTweenerTag)
					.onComplete(e =>
						{
							this.stoppingFires.Remove(effect);
							effect.Recycle();
						}
					);
			}
			// Removed even when the instance is null, so the holder can register again.
			this.pointFires.Remove(holder);
		}

		public void StartDespawnEffect(DespawnEffectHolder despawnEffectHolder)
		{
			var effectType = despawnEffectHolder.effectType;
			var pos = despawnEffectHolder.transform.position;
			var duration = despawnEffectHolder.duration;
			var effect = this.despawnEffects[(int)effectType].Spawn(pos);
			effect.transform.position = pos;
			this.activeDespawnEffects.Add(effect);

			
			// Play starts after a 0.1 s game-time delay; the nested tween stops and recycles the
			// effect after the holder's duration, so its lifetime is duration + 0.1 s.
			TweenerGlobal.gameTimeInstance.addTween(effect, 0.1f, 0, 0)
				.tag(tag: this.despawnEffectsTag)
				.onComplete(eff =>
					{
						eff.Play(withChildren: true);
						
						TweenerGlobal.gameTimeInstance.addTween(eff, duration, 0, 0)
							.tag(tag: this.despawnEffectsTag)
							.onComplete(e =>
								{
									e.Stop(withChildren: true);
									this.activeDespawnEffects.Remove(e);
									e.Recycle();
								}
							);
					}
				);
		}
	}
}

/*
 * Base for runtime skill modificators, covering the lifecycle of creation, registration with the
 * battle's skills module, activation, timed use and deactivation, plus the visual effects tied to
 * them. The constructor stamps the battle tick, and Init binds a skill element and registers for a
 * unique id. OnActivate checks the targets, starts the scene and HUD effects and sets a use delay;
 * AdvanceTick then counts that delay down and calls Use once, restoring energy and deactivating
 * the element if Use fails. The skill element is held by id and resolved lazily, so Clone and
 * OnUnload can drop the object reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.AI;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Modules.VisualEffects;
using UnityEngine;
using UnityEngine.Extensions;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	[Serializable]
	public abstract class ModificatorBase : IVisualEffectOwner
	{
		[NonSerialized] public readonly SkillModificatorInfoBase infoBase;
		/// <summary>
		/// Stays -1 until Init or Register takes an id from the skills module.
		/// </summary>
		[NonSerialized] public int uniqueId = -1;
		/// <summary>
		/// The lasting key for the bound element; _skillElement below only caches the object it
		/// resolves to.
		/// </summary>
		[NonSerialized] private int skillElementId;
		[NonSerialized] private SkillElement _skillElement;
		[NonSerialized] protected float useTimer;

		public ModificatorBase(SkillModificatorInfoBase infoBase)
		{
			effectOwnerId = -1;
			this.infoBase = infoBase;
			creationTick = Battle.current.GetTick();

			WeakReferenceInfo.Register(this);
		}

		public SkillDataElement element { get; private set; }
		public long creationTick { get; private set; }
		public int effectOwnerId { get; set; }

		public Player player => owner;
		public Player owner => skillElement.owner;
		public virtual bool hasHalo => false;

		public virtual Color haloColor => Color.black;

		public bool isUsed { get; private set; }

		public virtual float timeShift => 0f;

		public virtual bool canBeSwapped => true;

		/// <summary>
		/// Resolves the element from its id on first read and caches it; if the lookup fails the id
		/// becomes -1, so later reads return null without a new lookup.
		/// </summary>
		public SkillElement skillElement
		{
			get
			{
				if (skillElementId < 0)
				{
					return null;
				}

				if (_skillElement == null)
				{
					_skillElement = Battle.current.skills.GetSkillElement(skillElementId);

					if (_skillElement == null)
					{
						skillElementId = -1;
					}
				}

				return _skillElement;
			}
			private set
			{
				_skillElement = value;
				// Assigning null also clears the id.
				skillElementId = value != null ? value.uniqueId : -1;
			}
		}

		/// <summary>
		/// Creates a one-instance pool, under the battle window's transform, for the range effect
		/// of each configured effect set that has one.
		/// </summary>
		public void PrepareEffectPools()
		{
			for (int i = 0; i < infoBase.visualEffects.Length; i++)
			{
				SkillVisualEffect skillVisualEffect = infoBase.visualEffects[i].GetRangeEffectView();

				if (skillVisualEffect == null)
				{
					continue;
				}

				skillVisualEffect.CreatePool(1, Battle.current.GetRoot().GetWindow().transform);
			}
		}

		public virtual bool CheckModifiable(IEnumerable<IModifiable> modifiable)
		{
			return modifiable != null;
		}

		/// <summary>
		/// Picks the first effect set whose visibleFilter matches the relation between the owner
		/// and the viewer. In replay mode the viewer is the owner, otherwise the local player;
		/// returns null if no set matches.
		/// </summary>
		public SkillModificatorInfoBase.VisualEffects GetVisualEffects()
		{
			Battle battle = Battle.current;
			Player player = battle.HasMode(Battle.Mode.Replay) ? owner : battle.players.me;
			SkillModificatorInfoBase.VisualEffects visualEffects =
				infoBase.visualEffects.FirstOrDefault(x
					=> battle.players.CompareMyRelations(owner, player, x.visibleFilter) == true
				);

			return visualEffects;
		}

		/// <summary>
		/// A null target set fails the base check, and subclasses that call base first stop there.
		/// </summary>
		public virtual bool OnActivate(IEnumerable<IModifiable> modifiable)
		{
			bool modifiableCompleted = CheckModifiable(modifiable);

			if (!modifiableCompleted)
			{
				return false;
			}

			if (skillElement != null)
			{
				StartSceneVisualEffect(skillElement.mousePosition);
				StartHudVisualEffect();
			}

			SkillModificatorInfoBase.VisualEffects visualEffects = GetVisualEffects();

			// A non-negative additionalActivationDelay overrides the effect set's useDelay; a
			// negative one falls back to useDelay, or 0 when no set is visible. Example:
			// additionalActivationDelay -1 and useDelay 0.5 give useTimer 0.5.
			if (infoBase.additionalActivationDelay >= 0f)
			{
				useTimer = infoBase.additionalActivationDelay;
			}
			else
			{
				useTimer = visualEffects != null ? visualEffects.useDelay : 0f;
			}

			// Resets the battle-wide affected count; subclasses that call base first then add
			// their own targets to it.
			Battle.current.skills.ClearAffectedCount();

			return true;
		}

		/// <summary>
		/// Returns true only on the first call; later calls return false and do not notify the
		/// skills module again.
		/// </summary>
		protected virtual bool Use()
		{
			if (isUsed)
			{
				return false;
			}

			isUsed = true;

			Battle.current.skills.OnModificatorUsed(this);

			return true;
		}

		public virtual bool OnDeactivate()
		{
			StopVisualEffects();

			return true;
		}

		/// <summary>
		/// Builds a fresh instance through infoBase.Create and copies the runtime state. The cached
		/// element object is not copied, so the clone resolves it from skillElementId on first
		/// read.
		/// </summary>
		public virtual ModificatorBase Clone()
		{
			if (infoBase == null)
			{
				return null;
			}

			ModificatorBase clone = infoBase.Create();

			clone.element = element;
			clone.skillElementId = skillElementId;
			clone.uniqueId = uniqueId;
			clone.creationTick = creationTick;
			clone.useTimer = useTimer;
			clone.isUsed = isUsed;
			clone.effectOwnerId = effectOwnerId;

			return clone;
		}

		/// <summary>
		/// canUse is sampled before the decrement, so Use runs on the first tick that starts with
		/// the timer at or below zero. Example: useTimer 0.1 and deltaTime 0.1 leave 0 after one
		/// tick, and Use fires on the second.
		/// </summary>
		public virtual void AdvanceTick(float deltaTime)
		{
			if (isUsed)
			{
				return;
			}

			bool canUse = useTimer > 0f;

			useTimer -= deltaTime;

			if (canUse)
			{
				return;
			}

			// On failure the spent energy goes back and the element is deactivated; on success the
			// skill is recorded as the owner's last used one.
			if (!Use())
			{
				skillElement.RestoreBackEnergy();
				skillElement.Deactivate();
			}
			else
			{
				Battle.current.skills.RegisterLastUsedSkill(owner, skillElement.skillItem.skillData, skillElement.index);
			}
		}

		/// <summary>
		/// Must run before anything reads owner or element, since both come through the bound skill
		/// element.
		/// </summary>
		public virtual void Init(SkillElement skillElement)
		{
			this.skillElement = skillElement;
			element = skillElement.element;
			uniqueId = Battle.current.skills.RegisterModificator(this);
		}

		public virtual void Cancel()
		{
			StopVisualEffects();
		}

		public virtual void Unregister()
		{
			Battle.current.skills.UnregisterModificator(uniqueId);
		}

		public virtual void Register()
		{
			uniqueId = Battle.current.skills.RegisterModificator(this);
		}

		/// <summary>
		/// With no bound element the duration is unbounded.
		/// </summary>
		public float maxDuration => skillElement != null ? skillElement.maxDuration : float.PositiveInfinity;

		public SkillVisualEffect GetEveryObjectEffect()
		{
			SkillModificatorInfoBase.VisualEffects visualEffects = GetVisualEffects();

			if (visualEffects == null)
			{
				return null;
			}

			return visualEffects.GetEveryObjectEffectView();
		}

		public SkillVisualEffect GetEveryEffect()
		{
			SkillModificatorInfoBase.VisualEffects visualEffects = GetVisualEffects();

			if (visualEffects == null)
			{
				return null;
			}

			return visualEffects.GetRangeEffectView();
		}

		public SkillVisualEffect GetHudEffect()
		{
			SkillModificatorInfoBase.VisualEffects visualEffects = GetVisualEffects();

			if (visualEffects == null)
			{
				return null;
			}

			return visualEffects.GetHudEffectView();
		}

		/// <summary>
		/// exchangeVisualEffect, when given, replaces the per-object effect. Each object gets an
		/// effect at its position plus an offset chosen by the skill's bot skill type, lasting the
		/// element's maxDurationByDeactivation.
		/// </summary>
		protected virtual void StartVisualEffects(IEnumerable<IModifiable> objects,
			SkillVisualEffect exchangeVisualEffect = null)
		{
			SkillVisualEffect visualEffect = exchangeVisualEffect ?? GetEveryObjectEffect();

			if (visualEffect == null)
			{
				return;
			}

			if (objects == null || !objects.Any())
			{
				return;
			}

			visualEffect.CreatePool(5, Battle.current.GetRoot().GetWindow().transform);

			SkillElement skillElement = this.skillElement;
			SkillItem skillItem = skillElement.skillItem;
			VisualEffectsModule visualEffects = Battle.current.visualEffects;

			foreach (IModifiable modifiable in objects)
			{
				AISkillAssistant.SkillType skillType = skillItem.skillData.botSkill;
				Vector2 position = modifiable.position + modifiable.GetEffectOffset(skillType);

				visualEffects.StartVisualEffect(this, visualEffect, position,
					skillElement.maxDurationByDeactivation);
			}
		}

		protected virtual void StartSceneVisualEffect(Vector2 position)
		{
			SkillVisualEffect visualEffect = GetEveryEffect();

			if (visualEffect == null)
			{
				return;
			}

			visualEffect.CreatePool(1, Battle.current.GetRoot().GetWindow().transform);

			Battle.current.visualEffects.StartVisualEffect(this, visualEffect, position,
				skillElement.maxDurationByDeactivation);
		}
		protected virtual void StartHudVisualEffect()
		{
			SkillVisualEffect visualEffect = GetHudEffect();

			if (visualEffect == null)
			{
				return;
			}

			visualEffect.CreatePool(1, Battle.current.GetRoot().GetWindow().transform);
			// The HUD effect starts at the zero vector instead of a scene position.
			Battle.current.visualEffects.StartVisualEffect(this, visualEffect, default(Vector2),
				skillElement.maxDurationByDeactivation);
		}

		protected virtual void StopVisualEffects()
		{
			Battle.current.visualEffects.StopVisualEffects(this);
		}

		/// <summary>
		/// Moves this owner's running effects to the element's current mouse position.
		/// </summary>
		public void MoveEffects()
		{
			Battle.current.visualEffects.SetEffectPosition(this, skillElement.mousePosition);
		}

		public virtual void OnUnload()
		{
			element = null;
			_skillElement = null;
		}

		/// <summary>
		/// Empty hooks that subclasses may override.
		/// </summary>
		public virtual void OnUnitsLost(float count, PlayerStatistic.Key reason)
		{
		}

		public virtual void OnAnotherModificatorUsed(ModificatorBase modificator)
		{
		}
	}
}

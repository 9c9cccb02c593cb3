/*
 * Tracks the gameplay state of one map point: its unit count, owner, building type and level,
 * upgrades, the fire effect left after attacks, and per-player attack bookkeeping. The persistent
 * fields live in a Values record that is looked up from the battle's current state by point index,
 * and the module's properties mostly read and write that record. The module itself keeps events,
 * mode thresholds and a few per-frame flags. Arriving units enter through Inside: allied arrivals
 * add to the count, and enemy arrivals run Attack, which on a full wipe leads to Catch and
 * OnCatch. AdvanceTick drives the simulation timers each tick, while Update only pushes dirty
 * values and attack effects to the view. In this class, type and level change only through
 * SetBuildingInfo, so captures, upgrades and downgrades all end there.
 */
using BRINOLIO.Database;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Modificators;
using static BRINOLIO.Database.EnergySkills.Modificators.PointsSabotage;
using BRINOLIO.Database.Map;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.Mods;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay.PointModules
{
	public class BaseModule : PointInfo.Module
	{
		/// <summary>
		/// Per-point record kept in the battle state. CopyFrom copies it field by field, so a new
		/// field must be added there too or it will not be carried into copies.
		/// </summary>
		public class Values : ValuesBase
		{
			/// <summary>
			/// Attack state of one player against this point. Used to count attacks started,
			/// attacks that lapse without a capture, and attacks that end in a capture.
			/// </summary>
			public class AttackData
			{
				public bool isAttacking;

				public long lastAttackTick;

				public AttackData()
				{
				}

				/// <summary>
				/// Copy constructor. A null source leaves isAttacking false and lastAttackTick 0,
				/// so CopyFrom turns a null slot into a fresh, idle entry.
				/// </summary>
				public AttackData(BaseModule.Values.AttackData data)
				{
					if (data != null)
					{
						isAttacking = data.isAttacking;
						lastAttackTick = data.lastAttackTick;
					}
				}
			}

			public float value;

			public int level;

			/// <summary>
			/// Multiplier inside GetFullDefenseCoefficient. The default of 1 leaves the building's
			/// defense unchanged, and Init resets it to 1.
			/// </summary>
			public float personalDefenceValue = 1f;

			/// <summary>
			/// Clamped to 0..1 and used as a lerp factor. At 0 the defense is untouched, and at 1
			/// it is pulled all the way to 1, which means no defense bonus.
			/// </summary>
			public float suppressDefenseCoefficient;

			public PointInfo.Type type;

			public BuildingInfo buildingInfo;

			public Player oldOwner;

			public Player owner;

			/// <summary>
			/// Returned by maxValue while the neutral player owns the point. For other owners the
			/// building's own maxValue is used.
			/// </summary>
			public int maxValueNeutral;

			/// <summary>
			/// Tick of the last capture. OnCatch compares it against the recatch cooldown to decide
			/// whether the building is downgraded.
			/// </summary>
			public long lastCatchTick;

			public bool upgrading;

			public bool isUpgradeEffectShown;

			/// <summary>
			/// Fraction from 0 to 1. UpdateUpgrade adds deltaTime / upgradingTime to it, and the
			/// upgrade completes at 1.
			/// </summary>
			public float upgradingProgress;

			public float upgradingTime;

			public BuildingInfo upgradeResult;

			public Player upgradeResultOwner;

			public bool ignoreMoraleForUpgrade;

			/// <summary>
			/// Ratio of the current count to the count at the start of the attack. It drives the
			/// fire visual: 1 means untouched, and small values mean heavy losses.
			/// </summary>
			public float firePercent;

			/// <summary>
			/// Seconds of fire left. Each attack result sets it to fireDuration, and UpdateFire
			/// counts it down to 0.
			/// </summary>
			public float fireTimer;

			public bool isUnderAttack;

			public long lastAttackTick;

			public bool isDisabled;

			/// <summary>
			/// Indexed by Player.index. Init sizes it to all players in the battle, so each player
			/// has exactly one slot.
			/// </summary>
			public AttackData[] attackers;

			public SkillItem plagueSkillItem;

			/// <summary>
			/// Restarted at dominationTimeout on every real owner change, and counted down only
			/// while a non-neutral player holds an active domination point.
			/// </summary>
			public float dominationTimer;

			/// <summary>
			/// Set to 1 by each damaging hit and counted down each tick. While it is positive,
			/// further defender losses add up in lostDefenders instead of replacing it.
			/// </summary>
			public float attackTimer;

			public float lostDefenders;

			public int weapon;

			/// <summary>
			/// Seconds since the last plague check. ActivatePlague compares it with waveTimeout and
			/// resets it to 0.
			/// </summary>
			public float plagueInsideTimer;

			/// <summary>
			/// Fractional soul counters. AttackResult_INTERNAL spawns their whole parts and keeps
			/// the remainder, so small losses add up over several hits.
			/// </summary>
			public float lostAttackerSouls;

			public float lostDefenderSouls;

			public float aiAttackValue;

			public float aiDefenseValue;

			public float aiPotencialValue;

			public float aiMaxPotencialDamageValue;

			public float aiMaxPotencialDefenseValue;

			public float aiMinTimeToEnemies;

			public float aiMinTimeToAllies;

			/// <summary>
			/// References such as players, building infos and the skill item are shared with the
			/// source. Only the attackers array is rebuilt, so the copy gets its own AttackData
			/// objects.
			/// </summary>
			public void CopyFrom(Values values)
			{
				value = values.value;
				level = values.level;
				personalDefenceValue = values.personalDefenceValue;
				suppressDefenseCoefficient = values.suppressDefenseCoefficient;
				type = values.type;
				buildingInfo = values.buildingInfo;
				owner = values.owner;
				oldOwner = values.oldOwner;
				maxValueNeutral = values.maxValueNeutral;
				lastCatchTick = values.lastCatchTick;
				upgrading = values.upgrading;
				isUpgradeEffectShown = values.isUpgradeEffectShown;
				upgradingProgress = values.upgradingProgress;
				upgradingTime = values.upgradingTime;
				upgradeResult = values.upgradeResult;
				upgradeResultOwner = values.upgradeResultOwner;
				plagueSkillItem = values.plagueSkillItem;
				firePercent = values.firePercent;
				fireTimer = values.fireTimer;
				// Cleared first so that a source without attackers gives null here, instead of
				// leaving the previous array in place.
				attackers = null;
				if (values.attackers != null)
				{
					attackers = new AttackData[values.attackers.Length];
					for (int i = 0; i < values.attackers.Length; i++)
					{
						attackers[i] = new AttackData(values.attackers[i]);
					}
				}
				isUnderAttack = values.isUnderAttack;
				lastAttackTick = values.lastAttackTick;
				dominationTimer = values.dominationTimer;
				isDisabled = values.isDisabled;
				attackTimer = values.attackTimer;
				lostDefenders = values.lostDefenders;
				plagueInsideTimer = values.plagueInsideTimer;
				ignoreMoraleForUpgrade = values.ignoreMoraleForUpgrade;
				weapon = values.weapon;
				lostAttackerSouls = values.lostAttackerSouls;
				lostDefenderSouls = values.lostDefenderSouls;
				aiAttackValue = values.aiAttackValue;
				aiDefenseValue = values.aiDefenseValue;
				aiPotencialValue = values.aiPotencialValue;
				aiMaxPotencialDamageValue = values.aiMaxPotencialDamageValue;
				aiMaxPotencialDefenseValue = values.aiMaxPotencialDefenseValue;
				aiMinTimeToEnemies = values.aiMinTimeToEnemies;
				aiMinTimeToAllies = values.aiMinTimeToAllies;
			}
		}

		public class OnTypeChangedEvent : ME.Events.SimpleEvent<PointInfo, PointInfo.Type>
		{
		}

		public class OnChangedEvent : ME.Events.SimpleEvent<PointInfo>
		{
		}

		public class OnChangedProgressEvent : ME.Events.SimpleEvent<PointInfo, float>
		{
		}

		/// <summary>
		/// Events are created per module and are not serialized. Unload sets them to null, so
		/// invoking them after Unload would fail.
		/// </summary>
		[NonSerialized]
		public OnChangedEvent onUpgradingBegin = new OnChangedEvent();

		[NonSerialized]
		public OnChangedEvent onUpgradingEnd = new OnChangedEvent();

		[NonSerialized]
		public OnChangedProgressEvent onUpgradingProgress = new OnChangedProgressEvent();

		[NonSerialized]
		public OnTypeChangedEvent onTypeChanged = new OnTypeChangedEvent();

		[NonSerialized]
		public OnChangedEvent onValueChanged = new OnChangedEvent();

		/// <summary>
		/// Copied from the map data in Init. The start values seed the unit count on domination and
		/// king-of-the-hill points when those win modes are active.
		/// </summary>
		public int maxDominationValue;

		public int startDominationValue;

		public int maxKingOfTheHillValue;

		public int startKingOfTheHillValue;

		/// <summary>
		/// Raised by Attack and by non-silent KillUnits. Update consumes it once per frame, so many
		/// hits in one tick play the attack effect and sound only once.
		/// </summary>
		private bool attackTrigger;

		/// <summary>
		/// Set by the value setter whenever the count really changes. Update refreshes the view and
		/// raises onValueChanged once, then clears it.
		/// </summary>
		private bool isValueDirty;

		/// <summary>
		/// Reusable buffer. SetBuildingInfo fills it from the point's modificators and clears it
		/// after notifying them, so it is empty between calls.
		/// </summary>
		private readonly List<PointsModificatorBase> pointModificators = new List<PointsModificatorBase>();

		/// <summary>
		/// Tri-state cache: -1 means not computed, 0 means false and 1 means true. AdvanceTick
		/// resets it to -1, so the unit scan runs at most once per tick.
		/// </summary>
		private sbyte isTargetedForAttackCache;

		/// <summary>
		/// When true, Attack writes the numbers of each hit to the Unity log, tied to the point's
		/// view controller.
		/// </summary>
		public bool attackLog;

		/// <summary>
		/// Unit count when the current attack wave began. It is the baseline that firePercent is
		/// measured against.
		/// </summary>
		[NonSerialized]
		private float _startAttackValue;

		public BaseModule(PointInfo p) : base(p)
		{
		}

		/// <summary>
		/// Resolved on every access from Battle.current by point index. Reads and writes always go
		/// to whichever state is current, and nothing is cached on the module.
		/// </summary>
		public Values values => Battle.current.currentState.points.Get(pointInfo.index).baseValues;

		public Player owner
		{
			get
			{
				return values.owner;
			}
			// Besides storing the owner, this records the new owner's current weapon. For a point
			// in a cave it also sets the cave's owner and hides the surrender UI. It raises no
			// events itself.
			set
			{
				weapon = value.GetCurrentWeapon();
				values.owner = value;
				if (pointInfo.cave != null)
				{
					pointInfo.cave.owner = value;
					pointInfo.HideSurrender();
				}
			}
		}

		public Player oldOwner
		{
			get
			{
				return values.oldOwner;
			}
			set
			{
				values.oldOwner = value;
			}
		}

		private float lostAttackerSouls
		{
			get
			{
				return values.lostAttackerSouls;
			}
			set
			{
				values.lostAttackerSouls = value;
			}
		}

		private float lostDefenderSouls
		{
			get
			{
				return values.lostDefenderSouls;
			}
			set
			{
				values.lostDefenderSouls = value;
			}
		}

		public float aiAttackValue
		{
			get
			{
				return values.aiAttackValue;
			}
			set
			{
				values.aiAttackValue = value;
			}
		}

		public float aiDefenseValue
		{
			get
			{
				return values.aiDefenseValue;
			}
			set
			{
				values.aiDefenseValue = value;
			}
		}

		public float aiPotencialValue
		{
			get
			{
				return values.aiPotencialValue;
			}
			set
			{
				values.aiPotencialValue = value;
			}
		}

		public float aiMaxPotencialDamageValue
		{
			get
			{
				return values.aiMaxPotencialDamageValue;
			}
			set
			{
				values.aiMaxPotencialDamageValue = value;
			}
		}

		public float aiMaxPotencialDefenseValue
		{
			get
			{
				return values.aiMaxPotencialDefenseValue;
			}
			set
			{
				values.aiMaxPotencialDefenseValue = value;
			}
		}

		public float aiMinTimeToEnemies
		{
			get
			{
				return values.aiMinTimeToEnemies;
			}
			set
			{
				values.aiMinTimeToEnemies = value;
			}
		}

		public float aiMinTimeToAllies
		{
			get
			{
				return values.aiMinTimeToAllies;
			}
			set
			{
				values.aiMinTimeToAllies = value;
			}
		}

		public float value
		{
			get
			{
				// Points in a cave share one count stored on the cave group, so reads and writes
				// go there instead of to this point's record.
				return (pointInfo.cave == null) ? values.value : pointInfo.cave.value;
			}
			set
			{
				float oldValue = 0.0f;
				float delta = 0.0f;
				if (pointInfo.cave != null)
				{
					CaveGroup.Values values = pointInfo.cave.values;
					oldValue = values.value;
					values.value = value;
					delta = values.value - oldValue;
				}
				else
				{
					Values values2 = values;
					oldValue = values2.value;
					values2.value = value;
					delta = values2.value - oldValue;
				}
				// An exact float comparison. Writing the same value marks nothing dirty, so no
				// view refresh or onValueChanged follows.
				if (!(delta > 0f) && !(delta < 0f))
				{
					return;
				}
				// Every point in the same cave shows the shared count, so all of them are marked
				// dirty, not just this one.
				if (pointInfo.cave != null)
				{
					List<PointInfo> points = GetBattle().gameplay.points;
					for (int i = 0; i < points.Count; i++)
					{
						PointInfo point = points[i];
						if (!(point.cave != pointInfo.cave))
						{
							point.baseModule.isValueDirty = true;
						}
					}
				}
				else
				{
					isValueDirty = true;
				}
			}
		}

		public int level
		{
			get
			{
				return values.level;
			}
			private set
			{
				values.level = value;
			}
		}

		public float attackTimer
		{
			get
			{
				return values.attackTimer;
			}
			private set
			{
				values.attackTimer = value;
			}
		}

		public float lostDefenders
		{
			get
			{
				return values.lostDefenders;
			}
			private set
			{
				values.lostDefenders = value;
			}
		}

		public float personalDefenceValue
		{
			get
			{
				return values.personalDefenceValue;
			}
			set
			{
				values.personalDefenceValue = value;
			}
		}

		public float suppressDefenseCoefficient
		{
			get
			{
				return values.suppressDefenseCoefficient;
			}
			set
			{
				values.suppressDefenseCoefficient = value;
			}
		}

		public int weapon
		{
			get
			{
				return values.weapon;
			}
			set
			{
				values.weapon = value;
			}
		}

		public PointInfo.Type type
		{
			get
			{
				return values.type;
			}
			// Tells pointInfo about the old and new type before storing the new one, then raises
			// onTypeChanged with the new type. Setting the same type does nothing.
			private set
			{
				if (type != value)
				{
					pointInfo.OnTypeChanged(type, value);
					values.type = value;
					onTypeChanged.Invoke(pointInfo, type);
				}
			}
		}

		/// <summary>
		/// Neutral-owned points use the per-map neutral cap. Any other owner uses the cap from the
		/// current building's parameters.
		/// </summary>
		public int maxValue
		{
			get
			{
				if (GetOwner() == GetBattle().players.neutral)
				{
					return values.maxValueNeutral;
				}
				return buildingInfo.parameters.maxValue;
			}
		}

		public BuildingInfo buildingInfo
		{
			get
			{
				return values.buildingInfo;
			}
			set
			{
				values.buildingInfo = value;
			}
		}

		/// <summary>
		/// Sets up a point from map data. The building is resolved through SetBuildingInfo, so mode
		/// buildings replace the start type on active domination or king-of-the-hill points. The
		/// visuals are then snapped without animation, and the starting count and neutral cap are
		/// taken for the active mode. Finally, one idle attacker slot is allocated per player.
		/// </summary>
		public void Init(BRINOLIO.Database.Map.MapPointsModule.PointInfo info)
		{
			BRINOLIO.Database.Map.MapPointsModule.PointInfo.PointValue currentValues = info.GetCurrentValues();
			maxDominationValue = currentValues.maxDominationValue;
			startDominationValue = currentValues.startDominationValue;
			maxKingOfTheHillValue = currentValues.maxKingOfTheHillValue;
			startKingOfTheHillValue = currentValues.startKingOfTheHillValue;
			suppressDefenseCoefficient = 0f;
			BuildingInfo resultBuildingInfo = GetOwner().GetBuildingInfo(info.startType, info.startLevel);
			SetBuildingInfo(resultBuildingInfo);
			pointInfo.viewController.visual.SetType(values.type, true);
			pointInfo.viewController.visual.SetLevel(values.level, true);
			// King-of-the-hill is tested before domination. A point flagged for both, with both
			// modes active, takes the king-of-the-hill values here.
			if (info.isKingOfTheHillPoint && GetBattle().HasWinMode(ModType.KingOfTheHill))
			{
				value = currentValues.startKingOfTheHillValue;
				values.maxValueNeutral = currentValues.maxKingOfTheHillValue;
			}
			else if (info.isDominationPoint && GetBattle().HasWinMode(ModType.Domination))
			{
				value = currentValues.startDominationValue;
				values.maxValueNeutral = currentValues.maxDominationValue;
			}
			else
			{
				value = currentValues.startValue;
				values.maxValueNeutral = currentValues.maxValueNeutral;
			}
			values.attackers = new Values.AttackData[Battle.current.players.allPlayers.Length];
			for (int i = 0; i < values.attackers.Length; i++)
			{
				values.attackers[i] = new Values.AttackData();
			}
			values.isDisabled = false;
			values.personalDefenceValue = 1f;
		}

		/// <summary>
		/// After a state restore, the events are raised again so listeners pick up the restored
		/// type and count without waiting for a change.
		/// </summary>
		public void OnAfterRestore()
		{
			pointInfo.OnAfterRestore();
			onTypeChanged.Invoke(pointInfo, type);
			onValueChanged.Invoke(pointInfo);
		}

		/// <summary>
		/// Returns the owner's level-1 domination building only if the point is a domination point,
		/// a battle exists and its win mode includes Domination. Otherwise it returns null, which
		/// ExchangeBuildingInfoByMode treats as no override.
		/// </summary>
		public BuildingInfo GetDominationModeInfo()
		{
			if (!pointInfo.isDominationPoint)
			{
				return null;
			}
			Battle battle = GetBattle();
			if (battle == null)
			{
				return null;
			}
			if ((battle.parameters.common.winMode & ModType.Domination) == 0)
			{
				return null;
			}
			return GetOwner().GetBuildingInfo(PointInfo.Type.Domination, 1);
		}

		/// <summary>
		/// Same as GetDominationModeInfo, but for king-of-the-hill points and that win mode.
		/// </summary>
		public BuildingInfo GetKingOfTheHillModeInfo()
		{
			if (!pointInfo.isKingOfTheHillPoint)
			{
				return null;
			}
			Battle battle = GetBattle();
			if (battle == null)
			{
				return null;
			}
			if ((battle.parameters.common.winMode & ModType.KingOfTheHill) == 0)
			{
				return null;
			}
			return GetOwner().GetBuildingInfo(PointInfo.Type.KingOfTheHill, 1);
		}

		/// <summary>
		/// Precedence is domination building, then king-of-the-hill building, then the given info.
		/// Mode points therefore keep their mode building whatever is requested.
		/// </summary>
		public BuildingInfo ExchangeBuildingInfoByMode(BuildingInfo buildingInfo)
		{
			return GetDominationModeInfo() ?? GetKingOfTheHillModeInfo() ?? buildingInfo;
		}

		/// <summary>
		/// Compares against the old info before storing, so the side effects below run only on a
		/// real change. The view is refreshed even when nothing changed, and immediatly chooses
		/// between snapping and animating. On a change, the owner's effects for the old building
		/// are removed and those for the new one applied at the point's position, and every point
		/// modificator is told of the swap. A null info is stored but skips all updates.
		/// </summary>
		public void SetBuildingInfo(BuildingInfo buildingInfo, bool immediatly = false)
		{
			buildingInfo = ExchangeBuildingInfoByMode(buildingInfo);
			bool changed = buildingInfo != this.buildingInfo;
			BuildingInfo oldInfo = this.buildingInfo;
			this.buildingInfo = buildingInfo;
			if (this.buildingInfo != null)
			{
				if (type != this.buildingInfo.parameters.type)
				{
					type = this.buildingInfo.parameters.type;
				}
				if (level != this.buildingInfo.parameters.level)
				{
					level = this.buildingInfo.parameters.level;
				}
				pointInfo.viewController.visual.SetType(values.type, immediatly);
				pointInfo.viewController.OnTypeChanged();
				pointInfo.viewController.visual.SetLevel(values.level, immediatly);
				pointInfo.viewController.OnLevelChanged();
				pointInfo.viewController.visual.currenBuildingInfo = buildingInfo;
				if (changed)
				{
					GetOwner().OnPointDeactivated(oldInfo, pointInfo.GetPosition());
					GetOwner().OnPointActivated(this.buildingInfo, pointInfo.GetPosition());
					pointInfo.GetModificators(pointModificators);
					for (int i = 0; i < pointModificators.Count; i++)
					{
						pointModificators[i].OnBuildingInfoChanged(pointInfo, oldInfo, this.buildingInfo);
					}
					pointModificators.Clear();
				}
			}
		}

		/// <summary>
		/// A real owner change stops the point's skill modificators, puts out the fire and restarts
		/// the domination countdown. The building is then resolved again through the current owner
		/// with the same type and level, so the point takes that owner's version of the building.
		/// </summary>
		public override void OnOwnerChanged(Player oldOwner, Player newOwner)
		{
			if (newOwner != oldOwner)
			{
				GetBattle().skills.StopModificators(pointInfo);
				values.fireTimer = 0f;
				values.dominationTimer = GetBattle().parameters.common.dominationTimeout;
			}
			BuildingInfo owner = GetOwner().GetBuildingInfo(type, level);
			SetBuildingInfo(owner);
		}

		/// <summary>
		/// Keeps the current type and resolves the owner's building of the requested level.
		/// </summary>
		public void SetLevel(int level)
		{
			BuildingInfo owner = GetOwner().GetBuildingInfo(type, level);
			SetBuildingInfo(owner);
		}

		public override void Unload()
		{
			base.Unload();
			onUpgradingBegin = null;
			onUpgradingEnd = null;
			onUpgradingProgress = null;
			onTypeChanged = null;
			onValueChanged = null;
			onUpgradingBegin = null;
			onUpgradingBegin = null;
		}

		/// <summary>
		/// Returns how many whole units can be taken out, capped at floor(value). For example, with
		/// value 7.6 and count 10, available is 7, 7 are allocated and value drops to 0.6. Off-map
		/// points return the requested count without changing value, and war chains block
		/// everything. With decreaseUnits false this is only a query.
		/// </summary>
		public int Allocate(int count, bool decreaseUnits = true)
		{
			if (pointInfo.isOutmap)
			{
				return count;
			}
			if (pointInfo.values.skills.ContainsType<BRINOLIO.Database.Skills.PointsWarChains.Modificator>())
			{
				return 0;
			}
			int available = Mathf.FloorToInt(value);
			int allocated;
			if (count >= available)
			{
				allocated = available;
			}
			else
			{
				allocated = count;
			}
			if (decreaseUnits)
			{
				value -= allocated;
				if (allocated > 0)
				{
					RecalcStartAttackValue();
				}
			}
			return allocated;
		}

		/// <summary>
		/// While fire is burning, rescales the baseline so that firePercent is unchanged after
		/// units leave. For example, with value 20 left and firePercent 0.5, the baseline becomes
		/// 40, and UpdateFire then computes 20/40 = 0.5 again.
		/// </summary>
		private void RecalcStartAttackValue()
		{
			if (values.fireTimer > 0f && values.firePercent > 0f)
			{
				startAttackValue = value / values.firePercent;
			}
		}

		public void Add(float count)
		{
			value += count;
		}

		/// <summary>
		/// Entry point for arrivals that are not unit objects. It uses group id -1 and marks the
		/// batch as both first and last row, so a single call opens the attack baseline and closes
		/// the attack.
		/// </summary>
		public void InsideWithAdd(Player attacker, float count, float unitAttackCoefficient = 1f, SkillItem plague = null, Modificator sabotage = null, bool ignorePlayerDamage = false)
		{
			Inside(attacker, unitAttackCoefficient, -1, count, true, true, plague, sabotage, ignorePlayerDamage);
		}

		/// <summary>
		/// Gathers the unit's owner, group and attack coefficient. The ignore-morale-and-smithy
		/// skill resets the coefficient to 1, and disarmed units skip the owner's damage
		/// coefficient.
		/// </summary>
		public void Inside(Unit unit, float count, bool firstRow, bool lastRow)
		{
			Player owner = unit.owner;
			int groupId = unit.GetGroupId();
			float attackCoefficient = unit.attackCoefficient;
			if (unit.skills.ContainsType<BRINOLIO.Database.Skills.UnitsOnFieldIgnoreMoraleAndSmithyEffect.Modificator>())
			{
				attackCoefficient = 1f;
			}
			Inside(owner, attackCoefficient, groupId, count, firstRow, lastRow, unit.plagueSkillItem, null, unit.isDisarmed);
		}

		/// <summary>
		/// Tries to infect only when the arrival carries a plague and the point is not plagued
		/// already. The timer is reset on every check, so an infection is tried at most once per
		/// waveTimeout of continuous arrivals. The roll is taken in 0..100 and infects when it is
		/// at most infectionChancePercent; for example, a chance of 30 infects on a roll of 25 but
		/// not on 31.
		/// </summary>
		public void ActivatePlague(SkillItem plague)
		{
			if (plague != null && values.plagueSkillItem == null)
			{
				PointsPlague plagueInfo = Battle.current.gameplay.GetPlagueInfo(plague);
				if (!(plagueInfo == null))
				{
					float plagueInsideTimer = values.plagueInsideTimer;
					values.plagueInsideTimer = 0f;
					if (!(plagueInsideTimer < plagueInfo.waveTimeout))
					{
						float roll = Battle.current.random.GetFloat(0f, 100f);
						if (!(roll > plagueInfo.infectionChancePercent))
						{
							plague.ActivateAt(pointInfo, true);
						}
					}
					else
					{
						values.plagueInsideTimer = 0f;
					}
				}
			}
		}

		/// <summary>
		/// Allied arrivals reinforce the point. Enemy arrivals first record the attack baseline on
		/// the first row, then fight. When Attack wipes the defenders, the point is caught and the
		/// call repeats with the surviving attackers. That repeat checks alliance against the owner
		/// set by Catch, so the leftover units are routed by that check instead of attacking again
		/// automatically.
		/// </summary>
		public void Inside(Player attacker, float unitAttackCoefficient, int groupId, float count, bool firstRow, bool lastRow, SkillItem plague, Modificator sabotage, bool ignorePlayerDamage = false)
		{
			Battle battle = GetBattle();
			Player owner = GetOwner();
			if (battle.players.InAlliance(owner, attacker))
			{
				Add(count);
				ActivatePlague(plague);
			}
			else
			{
				if (firstRow)
				{
					OnStartAttack(groupId);
				}
				if (Attack(count, attacker, unitAttackCoefficient, out float remCount, sabotage, ignorePlayerDamage))
				{
					Catch(attacker);
					ActivatePlague(plague);
					if (!lastRow)
					{
						OnEndAttack(groupId);
					}
					Inside(attacker, unitAttackCoefficient, groupId, remCount, firstRow, lastRow, plague, sabotage, ignorePlayerDamage);
				}
				if (lastRow)
				{
					OnEndAttack(groupId);
				}
			}
		}

		public int GetPercent(float percent)
		{
			// percent is a fraction. For example, a value of 15 with percent 0.5 gives floor(7.5)
			// = 7.
			return Mathf.FloorToInt(value * percent);
		}

		/// <summary>
		/// Hands the sabotage march to the units module and always reports success.
		/// </summary>
		public bool GoForSabotage(PointInfo other, int intValue, Modificator modificator)
		{
			Battle battle = GetBattle();
			battle.units.GoForSabotage(pointInfo, other, intValue, modificator);
			return true;
		}

		/// <summary>
		/// Returns false when the move is refused by allow flags, a graveyard target, a shared cave
		/// or war chains. When checkCount is set, a request of 0 with at least one unit sends one
		/// unit, a request still at 0 or below returns true without sending, and larger requests
		/// are capped at the whole count; for example, 10 requested from 6.4 sends 6.
		/// </summary>
		public bool Go(PointInfo other, int intValue, bool checkCount = true, Player defaultOwner = null)
		{
			if (!pointInfo.HasAllowFlag(PointInfo.AllowType.MoveUnitsOut))
			{
				return false;
			}
			if (!other.HasAllowFlag(PointInfo.AllowType.MoveUnitsIn))
			{
				return false;
			}
			if (other.baseModule.type == PointInfo.Type.Graveyard)
			{
				return false;
			}
			// Points of one cave share a single count, so moving units between them would move
			// nothing.
			if (pointInfo.cave != null && pointInfo.cave == other.cave)
			{
				return false;
			}
			// War chains can come from a point skill or from an energy-skill modificator, so both
			// sources are checked.
			if (pointInfo.values.skills.ContainsType<BRINOLIO.Database.Skills.PointsWarChains.Modificator>())
			{
				return false;
			}
			if (pointInfo.ContainsModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsWarChains.Modificator>())
			{
				return false;
			}
			Battle battle = GetBattle();
			if (checkCount)
			{
				float available = value;
				if (intValue == 0 && available >= 1f)
				{
					intValue = 1;
				}
				if (intValue <= 0)
				{
					return true;
				}
				intValue = Mathf.Min(intValue, (int)available);
			}
			// The first unused teleport modificator gets the first chance. If it accepts the
			// target and Use succeeds, the units are teleported. Otherwise they march normally,
			// and the method returns true in both cases.
			BRINOLIO.Database.EnergySkills.Modificators.PointsTeleport.Modificator firstOrDefaultModificator = pointInfo.GetFirstOrDefaultModificator((BRINOLIO.Database.EnergySkills.Modificators.PointsTeleport.Modificator x) => !x.used);
			if (firstOrDefaultModificator != null && firstOrDefaultModificator.TestPoint(other) && firstOrDefaultModificator.Use(pointInfo, other, intValue))
			{
			}
			else
			{
				battle.units.Go(pointInfo, other, intValue, defaultOwner);
			}
			return true;
		}

		/// <summary>
		/// Every hit refreshes the player's last-hit tick. Only the first hit of a new attack
		/// counts an attack for the attacker and a defense for the owner.
		/// </summary>
		private void AddAttacker(Player player)
		{
			Values.AttackData attackData = values.attackers[player.index];
			attackData.lastAttackTick = GetBattle().GetTick();
			if (!attackData.isAttacking)
			{
				attackData.isAttacking = true;
				GetOwner().stats.Add(PlayerStatistic.Key.DefenseCount, 1f);
				player.stats.Add(PlayerStatistic.Key.AttackCount, 1f);
			}
		}

		/// <summary>
		/// An attack lapses once at least one second of ticks has passed since its last hit. It is
		/// then scored as a failed attack and a successful defense. OnCatch clears the flag on a
		/// capture, so captured attacks are never scored here.
		/// </summary>
		private void CheckAttacks()
		{
			long tick = GetBattle().GetTick();
			for (int i = 0; i < values.attackers.Length; i++)
			{
				Values.AttackData val = values.attackers[i];
				if (val.isAttacking && (float)(tick - val.lastAttackTick) * Network.Module.ONE_TICK_TIME >= 1f)
				{
					val.isAttacking = false;
					Player player = GetBattle().players.allPlayers[i];
					player.stats.Add(PlayerStatistic.Key.AttackFailCount, 1f);
					GetOwner().stats.Add(PlayerStatistic.Key.DefenseSuccessCount, 1f);
				}
			}
		}

		/// <summary>
		/// Only relevant for points the local player does not regard as enemy, and returns false
		/// for enemy-owned points. Only groups with the show-target flag are scanned. The result is
		/// true as soon as a show-target unit headed for this point belongs to an enemy of the
		/// point's owner.
		/// </summary>
		public bool IsTargetedByExploredEnemyUnits()
		{
			Battle current = Battle.current;
			if (current.players.CompareMyRelations(current.players.me, owner, PlayersModule.PlayersFilter.Enemies))
			{
				return false;
			}
			IntrusiveList<UnitGroup> groups = current.units.groups;
			for (UnitGroup val = groups.first; val != null; val = val.next)
			{
				UnitGroup unitGroup = val;
				if (unitGroup.hasAnyUnitWithShowTargetFlag)
				{
					Unit val2 = unitGroup.units.first;
					while (val2 != null)
					{
						Unit unit = val2;
						// The next unit is read before the checks, so the walk stays valid
						// whatever happens to the current unit.
						val2 = val2.next;
						if (unit.showTarget)
						{
							PointInfo to = unit.route.GetTo(unit.direction);
							if (!(to != pointInfo) && current.players.CompareMyRelations(unit.owner, owner, PlayersModule.PlayersFilter.Enemies))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Serves the per-tick cache. The first call after AdvanceTick computes the answer and
		/// stores 1 or 0, and later calls in the same tick reuse it.
		/// </summary>
		public bool IsTargetedForAttack()
		{
			if (isTargetedForAttackCache == -1)
			{
				bool targeted = CalculateIsTargetedForAttack();
				isTargetedForAttackCache = targeted ? ((sbyte)1) : ((sbyte)0);
				return targeted;
			}
			bool result = isTargetedForAttackCache != 0;
			return result;
		}

		/// <summary>
		/// Only groups leaving from or arriving at this point are scanned. A unit counts when its
		/// route in its current direction ends here and its owner is not allied with the point's
		/// owner.
		/// </summary>
		private bool CalculateIsTargetedForAttack()
		{
			IntrusiveList<UnitGroup> groups = Battle.current.units.groups;
			for (UnitGroup val = groups.first; val != null; val = val.next)
			{
				if (!(val.fromPoint != pointInfo) || !(val.toPoint != pointInfo))
				{
					for (Unit val2 = val.units.first; val2 != null; val2 = val2.next)
					{
						Unit val3 = val2;
						if (!(val3.group.route.GetTo(val3.direction) != pointInfo) && !Battle.current.players.InAlliance(val3.owner, owner))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Presentation only. Flags raised during simulation are consumed here and cleared, so
		/// several changes in one tick give one view update and one attack sound.
		/// </summary>
		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			if (isValueDirty)
			{
				pointInfo.viewController.UpdateValue();
				onValueChanged.Invoke(pointInfo);
				isValueDirty = false;
			}
			if (attackTrigger)
			{
				pointInfo.viewController.visual.OnAttack();
				AudioManager.Play(GetOwner().race.audioPointAttackStart);
				attackTrigger = false;
			}
		}

		/// <summary>
		/// The cache is cleared first so that queries made in this tick recompute it. Upgrade
		/// progress, fire, attack expiry and the attack window advance every tick, while domination
		/// and king-of-the-hill timers run only while a non-neutral player holds the point.
		/// </summary>
		public override void AdvanceTick(float deltaTime)
		{
			base.AdvanceTick(deltaTime);
			isTargetedForAttackCache = -1;
			values.plagueInsideTimer += deltaTime;
			UpdateUpgrade(deltaTime);
			UpdateFire(deltaTime);
			CheckAttacks();
			UpdateAttackTimer(deltaTime);
			if (owner != GetBattle().players.neutral)
			{
				UpdateDominationTimeout(deltaTime);
				UpdateKingOfTheHillScore(deltaTime);
			}
		}

		/// <summary>
		/// Counts down only while positive, so the last step can take it slightly below zero.
		/// </summary>
		private void UpdateDominationTimeout(float deltaTime)
		{
			if (pointInfo.isDominationPoint && (GetBattle().parameters.common.winMode & ModType.Domination) != 0 && values.dominationTimer > 0f)
			{
				values.dominationTimer -= deltaTime;
			}
		}

		/// <summary>
		/// Lowers the holding player's score by velocity times deltaTime and clamps it at 0. For
		/// example, with score 100.5, velocity 2 and deltaTime 0.5, the score becomes 99.5;
		/// crossing down through 100 plays the cue once. In COOP the new score is copied to every
		/// member of the holder's team so that they share one score.
		/// </summary>
		private void UpdateKingOfTheHillScore(float deltaTime)
		{
			if (!pointInfo.isKingOfTheHillPoint)
			{
				return;
			}
			BRINOLIO.Database.BattleParametersInfo.Common common = GetBattle().parameters.common;
			if ((common.winMode & ModType.KingOfTheHill) == 0)
			{
				return;
			}
			Player player = owner;
			float kingOfTheHillScore = player.kingOfTheHillScore;
			float previousScore = kingOfTheHillScore;
			kingOfTheHillScore -= deltaTime * common.kingOfTheHillScoreVelocity;
			player.kingOfTheHillScore = Mathf.Max(kingOfTheHillScore, 0f);
			if (previousScore > 100f && kingOfTheHillScore <= 100f)
			{
				AudioManager.Play(GetBattle().map.audio.kingOfTheHill100Points);
			}
			if (GetBattle().parameters.common.mode != Mode.COOP)
			{
				return;
			}
			Player[][] teams = GetBattle().players.teams;
			foreach (Player[] team in teams)
			{
				bool inTeam = false;
				for (int j = 0; j < team.Length; j++)
				{
					if (team[j] == player)
					{
						inTeam = true;
						break;
					}
				}
				if (inTeam)
				{
					for (int k = 0; k < team.Length; k++)
					{
						team[k].kingOfTheHillScore = kingOfTheHillScore;
					}
				}
			}
		}

		/// <summary>
		/// While fire lasts, the baseline is raised to the current count if reinforcements went
		/// past it, which keeps firePercent at or below 1. For example, with baseline 40 and count
		/// 10, the fire plays at 0.25. When the timer runs out the visual stops and the timer is
		/// clamped to 0.
		/// </summary>
		private void UpdateFire(float deltaTime)
		{
			values.fireTimer -= deltaTime;
			if (values.fireTimer > 0f)
			{
				startAttackValue = Mathf.Max(value, startAttackValue);
				values.firePercent = value / startAttackValue;
				pointInfo.viewController.visual.PlayFire(values.firePercent);
			}
			else
			{
				pointInfo.viewController.visual.StopFire();
				values.fireTimer = 0f;
			}
		}

		/// <summary>
		/// Resets the attack-loss window, then changes ownership. For a cave point, every point
		/// sharing the cave is caught together, so they keep one owner.
		/// </summary>
		public void Catch(Player newOwner)
		{
			attackTimer = 0f;
			lostDefenders = 0f;
			Battle battle = GetBattle();
			if (pointInfo.cave != null)
			{
				List<PointInfo> points = battle.gameplay.points;
				for (int i = 0; i < points.Count; i++)
				{
					PointInfo pointInfo = points[i];
					if (!(pointInfo.cave != this.pointInfo.cave))
					{
						pointInfo.baseModule.OnCatch(newOwner);
					}
				}
			}
			else
			{
				OnCatch(newOwner);
			}
		}

		/// <summary>
		/// The old owner is kept in a local before SetOwner, because the morale, statistics and
		/// audio below need both players. Max units are taken from the old owner before the change
		/// and given to the new owner only after a possible downgrade, so the cap added matches the
		/// building finally kept. A running upgrade is cancelled as interrupted.
		/// </summary>
		public void OnCatch(Player newOwner)
		{
			Battle battle = GetBattle();
			float pointRecatchLevelCooldown = battle.parameters.buildings.pointRecatchLevelCooldown;
			values.firePercent = 1f;
			values.fireTimer = 0f;
			Player owner = GetOwner();
			owner.SubtractMaxUnits(buildingInfo.parameters.maxValue);
			BRINOLIO.Database.EnergySkills.Modificators.PointsCastBuilding.Modificator firstOrDefaultModificator = pointInfo.GetFirstOrDefaultModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsCastBuilding.Modificator>(null);
			if (firstOrDefaultModificator != null)
			{
				firstOrDefaultModificator.OnCaught(pointInfo);
			}
			SetOwner(newOwner);
			owner.SubtractMoralePoints(buildingInfo.parameters.moraleLostPoints);
			float catchPoints = (owner != battle.players.neutral) ? buildingInfo.parameters.moraleCatchEnemyPoints : buildingInfo.parameters.moraleCatchNeutralPoints;
			newOwner.AddMoralePoints(catchPoints);
			newOwner.AddBattlePoints(catchPoints);
			newOwner.stats.Add(PlayerStatistic.Key.PointsCatched, 1f);
			owner.stats.Add(PlayerStatistic.Key.PointsLost, 1f);
			// A capture closes the attacker's open attack as a success. Clearing the flag stops
			// CheckAttacks from also scoring it as a failure.
			Values.AttackData attackData = values.attackers[newOwner.index];
			if (attackData.isAttacking)
			{
				newOwner.stats.Add(PlayerStatistic.Key.AttackSuccessCount, 1f);
				owner.stats.Add(PlayerStatistic.Key.DefenseFailCount, 1f);
				attackData.isAttacking = false;
			}
			owner.OnPointDeactivated(buildingInfo, pointInfo.GetPosition());
			newOwner.OnPointActivated(buildingInfo, pointInfo.GetPosition());
			if (battle.players.me == owner)
			{
				if (pointInfo.isDominationPoint)
				{
					AudioManager.Play(newOwner.race.audioLostPointDomination);
				}
				if (buildingInfo.parameters.type == PointInfo.Type.Smithy)
				{
					AudioManager.Play(AudioManager.StateKey.UnitsDowngrade);
					AudioManager.Play(newOwner.race.audioLostSmithy);
				}
				if (buildingInfo.parameters.type == PointInfo.Type.House)
				{
					AudioManager.Play(newOwner.race.audioLostHouse);
				}
				if (buildingInfo.parameters.type == PointInfo.Type.Tower)
				{
					AudioManager.Play(newOwner.race.audioLostTower);
				}
			}
			if (battle.players.me == newOwner)
			{
				if (buildingInfo.parameters.type == PointInfo.Type.Smithy)
				{
					AudioManager.Play(AudioManager.StateKey.UnitsUpgrade);
					AudioManager.Play(newOwner.race.audioCatchSmithy);
				}
				if (buildingInfo.parameters.type == PointInfo.Type.House)
				{
					AudioManager.Play(newOwner.race.audioCatchHouse);
				}
				if (buildingInfo.parameters.type == PointInfo.Type.Tower)
				{
					AudioManager.Play(newOwner.race.audioCatchTower);
				}
				AudioManager.Play(AudioManager.StateKey.BuildingCatch);
			}
			battle.gameplay.onPointCatched.Invoke(owner, pointInfo.viewController);
			StopUpgrade(true);
			// Downgrades only when IsPast reports that the cooldown since the previous capture has
			// elapsed. The capture tick is stored afterwards, so the next capture is measured from
			// this one.
			if (battle.time.IsPast(values.lastCatchTick, pointRecatchLevelCooldown))
			{
				Downgrade();
			}
			newOwner.AddMaxUnits(buildingInfo.parameters.maxValue);
			values.lastCatchTick = battle.GetTick();
			// The building is captured in a local so that the deferred task notification reports
			// this building even if the point changes before the delegate runs.
			BuildingInfo catchedBuilding = buildingInfo;
			battle.eventDelegate.AddDelegate(delegate
			{
				TasksManager.OnBuildingCatched(owner, newOwner, catchedBuilding);
			});
		}

		/// <summary>
		/// Cancels any running upgrade, moves up one level for the same type, and rewards morale
		/// and battle points using the new building's upgrade points. No availability check is made
		/// here.
		/// </summary>
		public void IncreaseLevel()
		{
			StopUpgrade(true);
			BuildingInfo owner = GetOwner().GetBuildingInfo(type, level + 1);
			SetBuildingInfo(owner);
			GetOwner().AddMoralePoints(buildingInfo.parameters.moraleUpgradePoints);
			GetOwner().AddBattlePoints(buildingInfo.parameters.moraleUpgradePoints);
		}

		/// <summary>
		/// Level 1 is the floor, and at that level nothing happens, not even cancelling an upgrade.
		/// </summary>
		public void DecreaseLevel()
		{
			if (level != 1)
			{
				StopUpgrade(true);
				BuildingInfo owner = GetOwner().GetBuildingInfo(type, level - 1);
				SetBuildingInfo(owner);
			}
		}

		/// <summary>
		/// Looks in the owner's building list for the entry whose parameters match the downgrade
		/// target. If none is found the building stays as it is.
		/// </summary>
		public void Downgrade()
		{
			BuildingParametersInfo downgrade = buildingInfo.parameters.GetDowngrade();
			HeroInfo heroInfo = GetOwner().heroInfo;
			BuildingInfo downgradeInfo = GetOwner().race.GetBuildingsList(heroInfo, GetOwner().skinIndex, GetOwner().info.color, (BuildingInfo info) => info.parameters == downgrade).FirstOrDefault();
			if (downgradeInfo != null)
			{
				SetBuildingInfo(downgradeInfo);
			}
		}

		public bool IsUpgrading()
		{
			return values.upgrading;
		}

		/// <summary>
		/// For convert actions, returns true only when the point is not already of the target type.
		/// Any other action always returns true.
		/// </summary>
		public bool CompareType(BRINOLIO.Database.Input.Action upgradeAction)
		{
			switch (upgradeAction)
			{
			case BRINOLIO.Database.Input.Action.ConvertToHouse:
				return type != PointInfo.Type.House;
			case BRINOLIO.Database.Input.Action.ConvertToSmithy:
				return type != PointInfo.Type.Smithy;
			case BRINOLIO.Database.Input.Action.ConvertToTower:
				return type != PointInfo.Type.Tower;
			default:
				return true;
			}
		}

		public float GetUpgradingProgress()
		{
			return values.upgradingProgress;
		}

		public bool CanUpgradeToNextLevel()
		{
			BuildingInfo owner = GetOwner().GetBuildingInfo(type, level + 1);
			return CanUpgradeTo(owner);
		}

		public bool CanUpgradeTo(BuildingInfo toInfo)
		{
			if (toInfo == null)
			{
				return false;
			}
			return CanUpgradeTo(toInfo, toInfo.GetBuildingCost());
		}

		/// <summary>
		/// The checks run in order: no target, an upgrade already running, no building, or an owner
		/// without hero info all refuse. The same type is an upgrade, gated by NoUpgrade, and a
		/// different type is a conversion, gated by that type's flag. The upgrades list is
		/// consulted only when requested; gifts skip it. A negative cost or scaled time refuses.
		/// Finally, the count must cover the cost; for example, cost 20 with value 19.9 is refused.
		/// </summary>
		public bool CanUpgradeTo(BuildingInfo toInfo, int cost, bool checkInUpgradesList = true)
		{
			if (toInfo == null)
			{
				return false;
			}
			if (IsUpgrading())
			{
				return false;
			}
			if (buildingInfo == null)
			{
				return false;
			}
			if (GetOwner() == null || GetOwner().heroInfo == null)
			{
				return false;
			}
			if (buildingInfo.parameters.type == toInfo.parameters.type)
			{
				if (GetBattle().ContainsFlag(BattleFlags.NoUpgrade))
				{
					return false;
				}
			}
			else if (toInfo.parameters.type == PointInfo.Type.House)
			{
				if (GetBattle().ContainsFlag(BattleFlags.NoConvertToHouse))
				{
					return false;
				}
			}
			else if (toInfo.parameters.type == PointInfo.Type.Tower)
			{
				if (GetBattle().ContainsFlag(BattleFlags.NoConvertToTower))
				{
					return false;
				}
			}
			else if (toInfo.parameters.type == PointInfo.Type.Smithy && GetBattle().ContainsFlag(BattleFlags.NoConvertToSmithy))
			{
				return false;
			}
			if (GetOwner().heroInfo == null || (checkInUpgradesList && !buildingInfo.parameters.CanUpgradeTo(toInfo.parameters, GetOwner().heroInfo)))
			{
				return false;
			}
			int upgradeCost = cost;
			float buildingTime = toInfo.GetBuildingTime();
			float upgradeTimeCoefficient = GetOwner().GetUpgradeTimeCoefficient();
			buildingTime /= upgradeTimeCoefficient;
			if (upgradeCost < 0 || buildingTime < 0f)
			{
				return false;
			}
			if (upgradeCost > value)
			{
				return false;
			}
			return value >= (float)cost;
		}

		/// <summary>
		/// When the target owner differs from the current one this is a gift, which uses the gift
		/// cost and skips the upgrades-list check. On success the request goes to pointInfo.Upgrade
		/// with the unscaled building time, optionally over RPC.
		/// </summary>
		public bool UpgradeTo(BuildingInfo toInfo, Player newOwner, bool useRPC = true)
		{
			if (toInfo == null)
			{
				return false;
			}
			bool checkInUpgradesList = true;
			int cost = toInfo.GetBuildingCost();
			if (newOwner != GetOwner())
			{
				cost = toInfo.GetBuildingGiftCost();
				checkInUpgradesList = false;
			}
			if (!CanUpgradeTo(toInfo, cost, checkInUpgradesList))
			{
				return false;
			}
			float buildingTime = toInfo.GetBuildingTime();
			pointInfo.Upgrade(toInfo, newOwner, buildingTime, cost, useRPC);
			return true;
		}

		/// <summary>
		/// forced skips validation. needCount is removed from the owner's unit total and from the
		/// point's count, and the fire baseline is rescaled. After the upgrade state is set and
		/// listeners are told, a time of zero or less completes the upgrade within this call.
		/// </summary>
		public void Upgrade_INTERNAL(BuildingInfo buildingInfo, Player newOwner, int needCount, float time, bool forced = false, bool ignoreMorale = false)
		{
			bool checkInUpgradesList = true;
			int cost = buildingInfo.GetBuildingCost();
			if (newOwner != GetOwner())
			{
				cost = buildingInfo.GetBuildingGiftCost();
				checkInUpgradesList = false;
			}
			if (!forced && !CanUpgradeTo(buildingInfo, cost, checkInUpgradesList))
			{
				return;
			}
			Player owner = GetOwner();
			owner.SubtractUnits(needCount);
			value -= needCount;
			RecalcStartAttackValue();
			values.upgrading = true;
			values.isUpgradeEffectShown = true;
			values.upgradingProgress = 0f;
			values.upgradingTime = time;
			values.upgradeResult = buildingInfo;
			values.upgradeResultOwner = newOwner;
			values.ignoreMoraleForUpgrade = ignoreMorale;
			pointInfo.viewController.OnStartUpgrade();
			onUpgradingBegin.Invoke(pointInfo);
			GetBattle().gameplay.onPointUpgradeBegin.Invoke(pointInfo.viewController);
			if (GetBattle().players.me == newOwner)
			{
				AudioManager.Play(newOwner.race.audioPointUpgradeBegin);
				AudioManager.Play(AudioManager.StateKey.BuildingUpgradeBegin);
			}
			GetBattle().gameplay.onPointConvertBegin.Invoke(pointInfo.viewController, type, values.upgradeResult.parameters.type);
			if (values.upgradingTime <= 0f)
			{
				UpdateUpgrade(0f);
			}
		}

		/// <summary>
		/// Progress grows by deltaTime / upgradingTime; for example, with a time of 5 and a delta
		/// of 0.1, each tick adds 0.02, so it finishes after 50 ticks. The effect is stopped early
		/// once the remaining time is no more than half of pointUpgradeStopTime. On completion, max
		/// units move from the old building and owner to the result, ownership passes for gifts,
		/// statistics count a conversion or an upgrade, and StopUpgrade reports a non-interrupted
		/// end.
		/// </summary>
		private void UpdateUpgrade(float deltaTime)
		{
			if (!values.upgrading)
			{
				return;
			}
			if (values.upgradingTime <= 0f)
			{
				values.upgradingProgress = 1f;
			}
			else
			{
				values.upgradingProgress += deltaTime / values.upgradingTime;
			}
			if (values.isUpgradeEffectShown)
			{
				float remainingTime = values.upgradingTime * (1f - values.upgradingProgress);
				if (remainingTime <= GetBattle().parameters.effects.pointUpgradeStopTime / 2f)
				{
					StopUpgradeEffect();
				}
			}
			onUpgradingProgress.Invoke(pointInfo, values.upgradingProgress);
			if (!(values.upgradingProgress >= 1f))
			{
				return;
			}
			Player upgradeResultOwner = values.upgradeResultOwner;
			Player owner = GetOwner();
			owner.SubtractMaxUnits(values.buildingInfo.parameters.maxValue);
			if (GetBattle().players.me == upgradeResultOwner)
			{
				AudioManager.Play(upgradeResultOwner.race.audioPointUpgradeEnd);
				AudioManager.Play(AudioManager.StateKey.BuildingUpgradeEnd);
			}
			if (owner != upgradeResultOwner)
			{
				SetOwner(upgradeResultOwner);
			}
			GetBattle().gameplay.onPointConvertEnd.Invoke(pointInfo.viewController, type, values.upgradeResult.parameters.type);
			GetOwner().stats.Add(PlayerStatistic.Key.PointsConverted, 1f);
			// A type change counts as a conversion to that type, and the same type counts as a
			// level upgrade. Types outside the listed cases add only the general converted count.
			if (type != values.upgradeResult.parameters.type)
			{
				switch (values.upgradeResult.parameters.type)
				{
				case PointInfo.Type.House:
					GetOwner().stats.Add(PlayerStatistic.Key.PointsConvertedToHouse, 1f);
					break;
				case PointInfo.Type.Smithy:
					GetOwner().stats.Add(PlayerStatistic.Key.PointsConvertedToSmithy, 1f);
					break;
				case PointInfo.Type.Tower:
					GetOwner().stats.Add(PlayerStatistic.Key.PointsConvertedToTower, 1f);
					break;
				case PointInfo.Type.Special1:
					GetOwner().stats.Add(PlayerStatistic.Key.PointsConvertedToSpecial1, 1f);
					break;
				}
			}
			else
			{
				GetOwner().stats.Add(PlayerStatistic.Key.PointsUpgraded, 1f);
			}
			BuildingInfo fromBuildingInfo = buildingInfo;
			BuildingInfo toBuildingInfo = values.upgradeResult;
			GetBattle().eventDelegate.AddDelegate(delegate
			{
				TasksManager.OnBuildingConverted(upgradeResultOwner, fromBuildingInfo, toBuildingInfo);
			});
			SetBuildingInfo(values.upgradeResult);
			upgradeResultOwner.AddMaxUnits(values.buildingInfo.parameters.maxValue);
			// The flag is consumed here and cleared, so it affects only the upgrade it was set
			// for.
			if (!values.ignoreMoraleForUpgrade)
			{
				GetOwner().AddMoralePoints(buildingInfo.parameters.moraleUpgradePoints);
				GetOwner().AddBattlePoints(buildingInfo.parameters.moraleUpgradePoints);
			}
			values.ignoreMoraleForUpgrade = false;
			StopUpgrade(false);
		}

		/// <summary>
		/// Runs only while the effect is shown, so repeated calls are harmless.
		/// </summary>
		public void StopUpgradeEffect()
		{
			if (values.isUpgradeEffectShown)
			{
				pointInfo.viewController.OnStopUpgradeEffect(false);
				values.isUpgradeEffectShown = false;
			}
		}

		/// <summary>
		/// interrupted tells listeners whether the upgrade was cancelled (capture or level change)
		/// or completed normally.
		/// </summary>
		public void StopUpgrade(bool interrupted)
		{
			values.upgrading = false;
			pointInfo.viewController.OnStopUpgrade();
			onUpgradingEnd.Invoke(pointInfo);
			GetBattle().gameplay.onPointUpgradeEnd.Invoke(pointInfo.viewController, interrupted);
		}

		private float startAttackValue
		{
			get
			{
				return _startAttackValue;
			}
			set
			{
				_startAttackValue = value;
			}
		}

		/// <summary>
		/// If fire is still burning from an earlier wave, the larger baseline is kept so that the
		/// fire percent does not jump back to 1. Otherwise the baseline starts at the current
		/// count.
		/// </summary>
		public void OnStartAttack(int groupId)
		{
			if (values.fireTimer > 0f)
			{
				startAttackValue = Mathf.Max(value, startAttackValue);
			}
			else
			{
				startAttackValue = value;
			}
		}

		public void OnEndAttack(int groupId)
		{
		}

		/// <summary>
		/// The count is clamped to 0..floor(value), and nothing happens at 0. Souls spawned are
		/// half the killed count, rounded down, and at least one; for example, 7 killed gives 3
		/// souls and 1 killed gives 1. silentKill suppresses the attack effect and is passed on to
		/// OnUnitLost.
		/// </summary>
		public void KillUnits(Player attacker, Player defender, int count, bool silentKill = false, PlayerStatistic.Key reason = PlayerStatistic.Key.UnitsDeadBySkills)
		{
			count = Mathf.Clamp(count, 0, (int)value);
			if (count <= 0)
			{
				return;
			}
			value -= count;
			float soulsRadius = GetSoulsRadius();
			Vector2 normalized = GetPosition() + GetSoulsOffset();
			Battle battle = GetBattle();
			Vector2 soulsRadiusScale = GetSoulsRadiusScale();
			attackTrigger |= !silentKill;
			defender.OnUnitLost(count, reason, !silentKill);
			count /= 2;
			count = Mathf.Max(1, count);
			for (int i = 0; i < count; i++)
			{
				battle.deaths.RegisterBuildingSoul(normalized + Vector2.Scale(Random.InsideUnitCircle() * soulsRadius, soulsRadiusScale), defender);
			}
			defender.stats.Add(reason, count);
		}

		/// <summary>
		/// The value and startAttackValue parameters shadow the members of the same name. Both are
		/// floored at 1, which avoids dividing by zero; for example, with a remaining count of 0
		/// and a baseline of 30, firePercent is 1/30. The fire sound plays only when no fire is
		/// already running.
		/// </summary>
		private void AttackResult_INTERNAL(float value, float startAttackValue, Player defender, Player attacker, float attackerLost, float defenderLost, ModificatorBase sourceModificator)
		{
			if (values.fireTimer <= 0f)
			{
				AudioManager.Play(defender.race.audioPointFireStart);
			}
			value = Mathf.Max(value, 1f);
			startAttackValue = Mathf.Max(startAttackValue, 1f);
			float firePercent = value / startAttackValue;
			values.firePercent = firePercent;
			BattleParametersInfo.Buildings buildings = Battle.current.parameters.buildings;
			values.fireTimer = buildings.fireDuration;
			float unitsToPointsCoefficient = GetBattle().parameters.morale.unitsToPointsCoefficient;
			Battle battle = GetBattle();
			// The defender gains attacker losses times unitsToPointsCoefficient as battle points,
			// plus the impregnability bonus per lost attacker as morale. The attacker loses the
			// base amount as morale.
			float battlePoints = attackerLost * unitsToPointsCoefficient;
			float moralePoints = battlePoints;
			BRINOLIO.Database.Skills.PointsImpregnability.Modificator modificator = pointInfo.values.skills.FirstOrDefaultSkill<BRINOLIO.Database.Skills.PointsImpregnability.Modificator>();
			if (modificator != null)
			{
				moralePoints += attackerLost * modificator.moralePoints;
			}
			defender.AddMoralePoints(moralePoints);
			defender.AddBattlePoints(battlePoints);
			attacker.SubtractMoralePoints(attackerLost * unitsToPointsCoefficient);
			float soulsRadius = GetSoulsRadius();
			Vector2 normalized = GetPosition() + GetSoulsOffset();
			// Losses divided by the dividers add to the fractional counters. For example, 5
			// attackers lost with a divider of 2 adds 2.5, so 2 souls spawn and 0.5 carries over
			// to the next hit.
			lostAttackerSouls += attackerLost / buildings.attackerSouldDevider;
			lostDefenderSouls += defenderLost / buildings.defenderSouldDevider;
			attacker.OnUnitLost(attackerLost, PlayerStatistic.Key.UnitsDeadByAttack);
			defender.OnUnitLost(defenderLost, PlayerStatistic.Key.UnitsDeadByDefense);
			for (int i = 0; i < pointInfo.modificators.Count; i++)
			{
				ModificatorBase modificatorBase = pointInfo.modificators[i];
				modificatorBase.OnUnitsLost(attackerLost, PlayerStatistic.Key.UnitsDeadByAttack);
				modificatorBase.OnUnitsLost(defenderLost, PlayerStatistic.Key.UnitsDeadByDefense);
			}
			Vector2 soulsRadiusScale = GetSoulsRadiusScale();
			PointInfo graveyard = battle.gameplay.graveyard;
			for (int j = 0; j < (int)lostAttackerSouls; j++)
			{
				Vector2 pSourcePosition = normalized + Vector2.Scale(Random.InsideUnitCircle() * soulsRadius, soulsRadiusScale);
				// A graveyard point gets the first chance to take each soul. If there is none, or
				// it declines, the soul goes to the general deaths registry.
				if (graveyard == null || !graveyard.graveyardModule.RegisterBuildingSoul(pSourcePosition, attacker, attacker))
				{
					battle.deaths.RegisterBuildingSoul(pSourcePosition, attacker);
				}
			}
			for (int k = 0; k < (int)lostDefenderSouls; k++)
			{
				Vector2 pSourcePosition2 = normalized + Vector2.Scale(Random.InsideUnitCircle() * soulsRadius, soulsRadiusScale);
				if (graveyard == null || !graveyard.graveyardModule.RegisterBuildingSoul(pSourcePosition2, attacker, defender))
				{
					battle.deaths.RegisterBuildingSoul(pSourcePosition2, defender);
				}
			}
			lostAttackerSouls -= (int)lostAttackerSouls;
			lostDefenderSouls -= (int)lostDefenderSouls;
			// Ordinary attacks record kills on both sides. Attacks made through a modificator
			// record only the defender losses, as skill kills.
			if (sourceModificator == null)
			{
				attacker.stats.Add(PlayerStatistic.Key.UnitsKilledByPlayerAttack, attackerLost);
				defender.stats.Add(PlayerStatistic.Key.UnitsDeadByDefense, attackerLost);
				attacker.stats.Add(PlayerStatistic.Key.UnitsKilledByPlayerDefense, defenderLost);
				defender.stats.Add(PlayerStatistic.Key.UnitsDeadByAttack, defenderLost);
			}
			else
			{
				attacker.stats.Add(PlayerStatistic.Key.UnitsKilledByPlayerSkills, defenderLost);
				defender.stats.Add(PlayerStatistic.Key.UnitsDeadBySkills, defenderLost);
			}
		}

		/// <summary>
		/// Neutral owners contribute 1, and other owners their shield coefficient times
		/// pointsDefenseCoefficient. The building shield is skipped when the sabotage ignores it.
		/// Suppression then lerps toward 1; for example, an owner shield of 1.2 and a building
		/// shield of 1.5 give 1.8, and a suppression of 0.5 gives 1.4.
		/// </summary>
		public float GetFullDefenseCoefficient(Modificator sabotage = null)
		{
			float ownerShield = (!owner.info.isNeutral) ? (owner.GetShieldCoefficient(sabotage) * owner.pointsDefenseCoefficient) : 1f;
			float buildingShield = personalDefenceValue;
			if (sabotage == null || !sabotage.ignoreBuildingShield)
			{
				buildingShield *= buildingInfo.parameters.shieldCoefficient;
			}
			float defense = ownerShield * buildingShield;
			float suppress = suppressDefenseCoefficient;
			suppress = Mathf.Clamp01(suppress);
			defense = Mathf.Lerp(defense, 1f, suppress);
			return defense;
		}

		/// <summary>
		/// Same formula, but the owner's shield is taken from the given morale and the building
		/// shield is always included, so callers can evaluate a hypothetical morale.
		/// </summary>
		public float GetFullDefenseCoefficientForMorale(float morale)
		{
			float ownerShield = (!owner.info.isNeutral) ? (owner.GetShieldPercent(morale) * owner.pointsDefenseCoefficient) : 1f;
			float buildingShield = buildingInfo.parameters.shieldCoefficient * personalDefenceValue;
			float defense = ownerShield * buildingShield;
			float suppress = suppressDefenseCoefficient;
			suppress = Mathf.Clamp01(suppress);
			defense = Mathf.Lerp(defense, 1f, suppress);
			return defense;
		}

		/// <summary>
		/// Each attacker removes attackCoefficient / defense defenders. For example, with 30
		/// defenders and 0.5 per attacker, 60 attackers are needed: 80 attackers wipe the point,
		/// leave 20 over and return true, while 40 attackers remove 20 and leave 10. Attacks
		/// through a modificator lose no attackers and register no attacker, and sabotage
		/// modificators also use a coefficient of 1. Invulnerability prevents defender losses but
		/// still costs the attackers.
		/// </summary>
		public bool Attack(float count, Player attacker, float unitAttackCoefficient, out float remCount, ModificatorBase sourceModificator, bool ignorePlayerDamage)
		{
			bool result = false;
			remCount = 0f;
			attackTrigger = true;
			Modificator modificator = sourceModificator as Modificator;
			float damageCoefficient = (!ignorePlayerDamage) ? attacker.GetDamageCoefficient() : 1f;
			float attackCoefficient = (modificator == null) ? (damageCoefficient * unitAttackCoefficient) : 1f;
			float fullDefenseCoefficient = GetFullDefenseCoefficient(modificator);
			float damagePerUnit = attackCoefficient / fullDefenseCoefficient;
			float attackerLost = count;
			float defenderLost = 0f;
			bool invulnerable = pointInfo.ContainsModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsInvulnerability.Modificator>();
			if (!invulnerable)
			{
				float attackersToWipe = value / damagePerUnit;
				if (count > attackersToWipe)
				{
					defenderLost = value;
					remCount = count - attackersToWipe;
					value = 0f;
					result = true;
				}
				else
				{
					defenderLost = count * damagePerUnit;
					value -= defenderLost;
				}
				// Losses within one second of the previous hit accumulate; after the window closes
				// they start over. RestoreLostUnits draws on this total.
				lostDefenders = ((!(attackTimer <= 0f)) ? (lostDefenders + defenderLost) : defenderLost);
				attackTimer = 1f;
			}
			if (attackLog)
			{
				Debug.Log(string.Format("Attackers={0}, AttackCoef={1}, UnitsRemained={2}, Defence={3}, Defenders lost={4}", count, attackCoefficient, value, fullDefenseCoefficient, defenderLost), pointInfo.viewController);
			}
			if (sourceModificator != null)
			{
				attackerLost = 0f;
			}
			else
			{
				AddAttacker(attacker);
			}
			AttackResult_INTERNAL(value, this.startAttackValue, GetOwner(), attacker, attackerLost, defenderLost, sourceModificator);
			return result;
		}

		public override void OnRestart()
		{
			base.OnRestart();
			pointInfo.viewController.visual.OnRestart();
		}

		/// <summary>
		/// Counts down only while positive, so the attack-loss window closes about one second after
		/// the last hit.
		/// </summary>
		private void UpdateAttackTimer(float deltaTime)
		{
			if (!(attackTimer <= 0f))
			{
				attackTimer -= deltaTime;
			}
		}

		/// <summary>
		/// percent is out of 100; for example, 40 lost defenders at 25 gives back 10 units. The
		/// window is then closed, so the same losses cannot be restored twice.
		/// </summary>
		public void RestoreLostUnits(float percent)
		{
			value += lostDefenders * percent / 100f;
			attackTimer = 0f;
			lostDefenders = 0f;
		}
	}
}

/*
 * Holds one battle participant's live gameplay state and the rules that change it: unit counts and
 * caps, weapon level from smithies, morale points and levels, skill energy, battle points,
 * modificators, and the defeat, surrender and victory sequence. The mutable numbers live in the
 * nested Values object, which is looked up in the battle's current state by player index on every
 * access, so copying or restoring that state changes what the player reads without touching the
 * Player object itself. Local input methods such as MoveUnits, UpgradeBuildings and the skill
 * methods only validate and send an RPC, and the matching _RPC handlers apply the change when the
 * call arrives. AdvanceTick runs the per-tick simulation in a fixed order, and most changes to
 * counts or morale end in RecalculateCoefficients, which rebuilds the speed, shield and damage
 * multipliers before change events are raised for listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using BRINOLIO.Database.Input;
using BRINOLIO.Database.Map;
using BRINOLIO.Database.Skills;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.EnergySkills.Modificators;
using SkillItem = BRINOLIO.Database.EnergySkills.SkillItem;
using ModificatorBase = BRINOLIO.Database.EnergySkills.Modificators.ModificatorBase;
using BRINOLIO.Gameplay.Modules;
using BRINOLIO.Gameplay.Modules.AI;
using static BRINOLIO.Gameplay.Modules.AI.AISkillAssistant;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Scene;
using BRINOLIO.Managers;
using BRINOLIO.Managers.Multiplayer;
using static BRINOLIO.Managers.Multiplayer.MultiplayerManager.Matching.Result;
using BRINOLIO.UI;
using BRINOLIO.UI.Character.Chooser;
using ME.Events;
using BRINOLIO.Extensions;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.Serialization;
using UnityEngine.UI;
using BRINOLIO.UI.Gameplay.Gameplay;
using BRINOLIO.UI.Gameplay.HUD;
using ME;
using Action = BRINOLIO.Database.Input.Action;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;

namespace BRINOLIO.Gameplay {

	public partial class Player : NetworkObject, IModifiable {

		/// <summary>
		/// Per-player state kept inside the battle state rather than on Player, so that a whole
		/// battle state can be copied and later restored; every Player property below that reads or
		/// writes these fields goes through Player.values.
		/// </summary>
		public class Values : ValuesBase {

			[Header("Real-Time Properties")]
			public bool dead = false;
			public bool ended;
			/// <summary>
			/// Recomputed each tick by CheckHasAnyUnits, and it stays true while the player owns
			/// units on points, in groups or in souls, even when the counted total is zero.
			/// </summary>
			public bool hasAnyUnits; // There are still units on the screen
			public float unitsSpeed = 60f;
			public int currentUnitsCount;
			public int currentUnitsMaxCount;
			public int currentWeaponLevel;
			public float moralePoints;
			public float skillEnergy;
			public float specialSkillCooldown;
			public bool hasSpecialSkill;
			public float allBattlePoints;
			public float battlePoints;
			public float moraleIncreaseCoefficient = 1f;
			public float towersRadiusCoefficient = 1f;
			public float towersFireRateCoefficient = 1f;
			public float unitsAttackCoefficient = 1f;
			public float unitsShieldCoefficient = 1f;
			public float pointsProductionSpeedCoefficient = 1f;
			public float pointsDefenseCoefficient = 1f;
			public float pointsUpgradeCoefficient = 1f;
			public bool ignoreMorale;
			public bool ignoreSmithies;
			public int smithyLevel;
			public int smithyCount;
			public int unitsLostCounter;
			public long moraleCooldownLastAddTick;
			public float moraleTimer;
			public float speedPercent = 1f;
			public float shieldPercentByMorale = 1f;
			public float shieldPercentBySmithies = 1f;
			public float damagePercent = 1f;
			public float kingOfTheHillScore;
			public bool hasAnyActionComplete;
			public bool isSkillDragging;
			/// <summary>
			/// Kept in step with moralePoints by every method that changes morale, and
			/// currentMoraleIndex is derived from it in the Player.currentMoraleLevel setter.
			/// </summary>
			public MoraleInfo.Level currentMoraleLevel;
			public int currentMoraleIndex;
			/// <summary>
			/// Unique ids of the modificators attached to this player; ids rather than objects are
			/// stored so the list survives a state copy, and Player.modificators rebuilds the
			/// object list from them.
			/// </summary>
			public List<int> modificatorIds = new List<int>();
			public SkillModificators<PlayerModificatorBase> modificators = new SkillModificators<PlayerModificatorBase>();
			/// <summary>
			/// Final defeat reason, set once by Player.defeatStatus; preDefeatReason below is the
			/// reason handed to SendDefeat and later passed to Battle.Defeat when the send timer
			/// runs out.
			/// </summary>
			public Battle.Results.DefeatStatus defeatReason;
			public Battle.Results.DefeatStatus preDefeatReason;
			/// <summary>
			/// Set by SendDefeat so the defeat sequence starts only once per player.
			/// </summary>
			public bool isDefeatSent;
			public float sendDefeatTimer;
			public float sendVictoryTimer;
			/// <summary>
			/// Serializable halves of the running unit animations; Player keeps the live
			/// UnitAnimationTask objects and rebuilds them from this list after a restore.
			/// </summary>
			public List<UnitAnimationTask.Values> unitAnimationTaskValues = new List<UnitAnimationTask.Values>(); // Animations of their own units
			public PlayerStatistic stats = new PlayerStatistic();
			public SkillPointsFilter glowFilter ;
			public bool isMoraleFrozen;
			public float glowTimer;
			public float surrenderTimer;

			/// <summary>
			/// Copies every field from another snapshot. The id list gets a new List, and the
			/// animation list is rebuilt with ToList so later adds or removes on either snapshot
			/// don't affect the other, while glowFilter is copied as a reference and stats and
			/// modificators use their own CopyFrom.
			/// </summary>
			public void CopyFrom(Values values) {
				stats.CopyFrom(values.stats);
				this.dead = values.dead;
				this.ended = values.ended;
				this.hasAnyUnits = values.hasAnyUnits;
				this.unitsSpeed = values.unitsSpeed;
				this.currentUnitsCount = values.currentUnitsCount;
				this.currentUnitsMaxCount = values.currentUnitsMaxCount;
				this.currentWeaponLevel = values.currentWeaponLevel;
				this.moralePoints = values.moralePoints;
				this.skillEnergy = values.skillEnergy;
				this.specialSkillCooldown = values.specialSkillCooldown;
				this.hasSpecialSkill = values.hasSpecialSkill;
				this.allBattlePoints = values.allBattlePoints;
				this.battlePoints = values.battlePoints;
				this.moraleIncreaseCoefficient = values.moraleIncreaseCoefficient;
				this.towersRadiusCoefficient = values.towersRadiusCoefficient;
				this.towersFireRateCoefficient = values.towersFireRateCoefficient;
				this.unitsAttackCoefficient = values.unitsAttackCoefficient;
				this.unitsShieldCoefficient = values.unitsShieldCoefficient;
				this.pointsProductionSpeedCoefficient = values.pointsProductionSpeedCoefficient;
				this.pointsDefenseCoefficient = values.pointsDefenseCoefficient;
				this.pointsUpgradeCoefficient = values.pointsUpgradeCoefficient;
				this.ignoreMorale = values.ignoreMorale;
				this.ignoreSmithies = values.ignoreSmithies;
				this.smithyLevel = values.smithyLevel;
				this.smithyCount = values.smithyCount;
				this.unitsLostCounter = values.unitsLostCounter;
				this.moraleCooldownLastAddTick = values.moraleCooldownLastAddTick;
				this.moraleTimer = values.moraleTimer;
				this.speedPercent = values.speedPercent;
				this.shieldPercentByMorale = values.shieldPercentByMorale;
				this.shieldPercentBySmithies = values.shieldPercentBySmithies;
				this.damagePercent = values.damagePercent;
				this.kingOfTheHillScore = values.kingOfTheHillScore;
				this.hasAnyActionComplete = values.hasAnyActionComplete;
				this.isSkillDragging = values.isSkillDragging;
				this.currentMoraleLevel = values.currentMoraleLevel;
				this.currentMoraleIndex = values.currentMoraleIndex;
				this.modificatorIds = new List<int>(values.modificatorIds);
				this.defeatReason = values.defeatReason;
				this.preDefeatReason = values.preDefeatReason;
				this.isDefeatSent = values.isDefeatSent;
				this.sendDefeatTimer = values.sendDefeatTimer;
				this.sendVictoryTimer = values.sendVictoryTimer;
				this.glowFilter = values.glowFilter;
				this.isMoraleFrozen = values.isMoraleFrozen;
				this.glowTimer = values.glowTimer;
				this.surrenderTimer = values.surrenderTimer;
				this.modificators.CopyFrom(values.modificators);
				this.unitAnimationTaskValues = values.unitAnimationTaskValues.ToList();
			}

		}
		
		/// <summary>
		/// Listener events raised on the Player object itself; being NonSerialized, they are not
		/// part of the copied state, and Unload clears all of them.
		/// </summary>
		[NonSerialized] public PlayerChangedEvent onMoraleChanged = new PlayerChangedEvent();
		[NonSerialized] public PlayerDeadChangedEvent onDeadChanged = new PlayerDeadChangedEvent();
		[NonSerialized] public PlayerChangedEvent onUnitsChanged = new PlayerChangedEvent();
		[NonSerialized] public PlayerChangedEvent onUnitsMaxChanged = new PlayerChangedEvent();
		[NonSerialized] public PlayerChangedEvent onUnitLost = new PlayerChangedEvent();
		[NonSerialized] public PlayerSkillUsedEvent onSkillUsed = new PlayerSkillUsedEvent();
		[NonSerialized] public PlayerSkillCanceledEvent onSkillCanceled = new PlayerSkillCanceledEvent();
		[NonSerialized] public KingPointsChangedEvent onKingPointsChanged = new KingPointsChangedEvent();
		[NonSerialized] public DefeatStatusChangedEvent onDefeatStatusChangedEvent = new DefeatStatusChangedEvent();
		/// <summary>
		/// Base speed multiplier; GetSpeedCoefficient returns it for neutral players or when morale
		/// is to be skipped, and RefreshSpeedPercent scales it by the morale speed percent.
		/// </summary>
		public static readonly float defaultSpeedCoefficient = 1f;

		/// <summary>
		/// Cache for maxWeaponLevel; -1 means not yet asked of the race, and the first read fills
		/// it.
		/// </summary>
		private int _maxWeaponLevel = -1;
		/// <summary>
		/// Stays 1 normally and is set to 100 while SetSkillForeverState_RPC has the forever state
		/// on.
		/// </summary>
		public float skillCooldownCoefficient = 1f;

		/// <summary>
		/// Gates checked by the RPC handlers on the receiving side: MoveUnits_RPC returns at once
		/// when enableUnitsMoving is false, UpgradeBuildings_RPC when enableUpgrades is false.
		/// </summary>
		public bool enableUnitsMoving = true;
		public bool enableUpgrades = true;
		public bool enableConvert = true;
		/// <summary>
		/// One flag per skill slot, four in all; SetSkillAllowed and IsSkillAllowed index this
		/// array directly, so a slot index outside 0 to 3 throws.
		/// </summary>
		public bool[] enableSkills = new[] { true, true, true, true };

		/* Setup properties */
		[Header("Setup Properties")]
		public MapInfo.Team team;
		/// <summary>
		/// isLocal starts with the same value as isBot in the constructor, so bots count as locally
		/// simulated; several methods act only when isBot is false and isLocal is true, which marks
		/// a local human.
		/// </summary>
		public bool isBot;
		public bool isLocal;
		public readonly int index;
		public readonly PlayerInfo info;
		public readonly RaceInfo race;
		public HeroInfo heroInfo;
		/// <summary>
		/// Lower bound for skillEnergy; the skillEnergy setter clamps to it, hasSpecialSkill
		/// reports true whenever it is above zero, and SetSkillForeverState_RPC raises it to
		/// maxSkillEnergy.
		/// </summary>
		public float minSkillEnergy;
		/// <summary>
		/// Backing field of hasBeenDisconnected; the property, not this field, raises the
		/// disconnect event.
		/// </summary>
		public bool _hasBeenDisconnected;
		/// <summary>
		/// Filter last applied to the points on this client; Update compares it with the filter
		/// held in the state and reapplies when they differ.
		/// </summary>
		private SkillPointsFilter localGlowFilter;
		public readonly AIComplexityInfo aiComplexityInfo;
		public readonly PlayerConnectionInfo.UserInfo userInfo;

		/// <summary>
		/// A plain field on Player, separate from Values.isSkillDragging, so SetSkillDraginig_RPC
		/// changes it without it being part of the copied state.
		/// </summary>
		public bool isSkillDragging;

		/// <summary>
		/// skinIndex selects unit, weapon and effect assets and the max weapon level, while
		/// skinBuildingIndex selects building info and the max building level in the race lookups
		/// below.
		/// </summary>
		public int skinIndex;
		public int skinBuildingIndex;

		/// <summary>
		/// Live animation objects; each one added here also has its values appended to
		/// Values.unitAnimationTaskValues, and the two lists are pruned together each tick.
		/// </summary>
		private readonly List<UnitAnimationTask> unitAnimationTasks = new List<UnitAnimationTask>();

		/// <summary>
		/// The battle's current state must already hold a Values entry for this index, since
		/// setting stats, hasAnyUnits and unitsSpeed here all write through Player.values. Init
		/// runs before maxMoraleLevel is read, and SetMoraleLevel(0) then puts morale at level 0
		/// and computes the first coefficients.
		/// </summary>
		public Player(Battle battle, int index, PlayerConnectionInfo.UserInfo userInfo, PlayerInfo playerInfo, RaceInfo raceInfo, MapInfo.Team team, bool isBot, AIComplexityInfo aiComplexityInfo = null) {
			WeakReferenceInfo.Register(this);
			this.index = index;
			this.stats.Reset();
			this.info = playerInfo;
			this.race = raceInfo;
			this.team = team;
			this.isBot = isBot;
			this.isLocal = isBot;
			this.aiComplexityInfo = aiComplexityInfo;
			this.hasAnyUnits = true;
			this.userInfo = userInfo;

			// Hero, skins, stats colour and team are taken only for non-neutral players with
			// connection info; otherwise heroInfo stays null, which later turns off energy from
			// lost units and passive energy.
			if (userInfo != null && playerInfo.isNeutral == false) {

				this.heroInfo = HeroesManager.GetInfo(userInfo.hero.clientId, userInfo.hero.level);
				if (this.heroInfo == null) Debug.LogError("Hero loading error: " + userInfo.hero.clientId + ", " + userInfo.hero.level);

				this.skinIndex = userInfo.hero.skinIndex;
				this.skinBuildingIndex = userInfo.hero.skinBuildingIndex;

				this.stats.playerInfo.color = (byte)this.info.color;
				this.stats.playerInfo.team = (byte)team;

				// A failed lookup is only logged, and maxSkillEnergy then stays 0.
				if (this.heroInfo != null) this.maxSkillEnergy = this.heroInfo.maxSkillEnergy.Get();
			}

			this.unitsSpeed = battle.parameters.units.speed;
			this.currentWeaponLevel = 0;

			Init();

			this.maxMoraleLevel = this.battle.morale.levelsCount;
			this.SetMoraleLevel(0f);
		}

		/// <summary>
		/// Two Player objects are equal when their index is the same, regardless of any other
		/// field.
		/// </summary>
		public override bool Equals(object obj) {
			var other = obj as Player;
			if (other == null) return false;
			return this.index == other.index;
		}
	 
		public override int GetHashCode() {
			return this.info.GetHashCode();
		}
	 
		/// <summary>
		/// Handles null on either side with ReferenceEquals, so comparing with null never calls
		/// Equals on a null reference; two nulls are equal and one null is unequal.
		/// </summary>
		public static bool operator == (Player x, Player y) {
			if (ReferenceEquals(x, null) && ReferenceEquals(y, null)) {
				return true;
			}
			if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) {
				return false;
			}

			return x.Equals(y);
		}
	 
		public static bool operator != (Player x, Player y) {
			if (ReferenceEquals(x, null) && ReferenceEquals(y, null)) {
				return false;
			}
			if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) {
				return true;
			}

			return !x.Equals(y);
		}

		/// <summary>
		/// Fetched by index from Battle.current's current state each time, so the result follows
		/// whichever state is current; code should not keep the returned object across a state
		/// restore.
		/// </summary>
		public Values values => this.battle.currentState.players.Get(this.index).values;

		public PlayerStatistic stats => this.values.stats;

		/// <summary>
		/// The setter raises onDeadChanged even when the value does not change, which
		/// OnAfterRestore uses to re-notify listeners.
		/// </summary>
		public bool dead { get { return this.values.dead; } set { this.values.dead = value; this.onDeadChanged.Invoke(); } }

		public bool ended { get { return this.values.ended; } set { this.values.ended = value; } }

		public bool hasAnyUnits { get { return this.values.hasAnyUnits; } set { this.values.hasAnyUnits = value; } }

		public bool isDefeatSent { get { return this.values.isDefeatSent; } private set { this.values.isDefeatSent = value; } }

		public string name { get { return this.userInfo.name; } set { this.userInfo.name = value; } }

		public float unitsSpeed {
			get { return this.values.unitsSpeed; }
			set { this.values.unitsSpeed = value; }
		}

		private int currentWeaponLevel {
			get { return this.values.currentWeaponLevel; }
			set { this.values.currentWeaponLevel = value; }
		}

		/// <summary>
		/// While morale is frozen the assignment is dropped, and the gameplay-wide onMoraleChanged
		/// event fires only when the value is actually stored.
		/// </summary>
		public float moralePoints {
			get { return this.values.moralePoints; }
			private set {
				if (this.isMoraleFrozen == true) return;
				this.values.moralePoints = value;
				this.battle.gameplay.onMoraleChanged.Invoke(this, this.moralePoints);
			}
		}

		private float allBattlePoints { get { return this.values.allBattlePoints; } set { this.values.allBattlePoints = value; } }

		private float battlePoints { get { return this.values.battlePoints; } set { this.values.battlePoints = value; } }

		public float moraleIncreaseCoefficient { get { return this.values.moraleIncreaseCoefficient; } set { this.values.moraleIncreaseCoefficient = value; } }

		public float towersRadiusCoefficient { get { return this.values.towersRadiusCoefficient; } set { this.values.towersRadiusCoefficient = value; } }

		public float towersFireRateCoefficient { get { return this.values.towersFireRateCoefficient; } set { this.values.towersFireRateCoefficient = value; } }

		public float unitsAttackCoefficient { get { return this.values.unitsAttackCoefficient; } set { this.values.unitsAttackCoefficient = value; } }

		public float unitsShieldCoefficient { get { return this.values.unitsShieldCoefficient; } set { this.values.unitsShieldCoefficient = value; } }

		public float pointsProductionSpeedCoefficient { get { return this.values.pointsProductionSpeedCoefficient; } set { this.values.pointsProductionSpeedCoefficient = value; } }

		public float pointsDefenseCoefficient { get { return this.values.pointsDefenseCoefficient; } set { this.values.pointsDefenseCoefficient = value; } }

		public float pointsUpgradeCoefficient { get { return this.values.pointsUpgradeCoefficient; } set { this.values.pointsUpgradeCoefficient = value; } }

		public int unitsLostCounter {
			get { return this.values.unitsLostCounter; }
			private set { this.values.unitsLostCounter = value; }
		}

		private long moraleCooldownLastAddTick {
			get { return this.values.moraleCooldownLastAddTick; }
			set { this.values.moraleCooldownLastAddTick = value; }
		}

		public float moraleTimer { get { return this.values.moraleTimer; } set { this.values.moraleTimer = value; } }

		public float speedPercent { get { return this.values.speedPercent; } private set { this.values.speedPercent = value; } }

		/// <summary>
		/// Combined shield multiplier; for example 0.8 from morale and 1.5 from smithies give 1.2.
		/// </summary>
		private float shieldPercent { get { return this.values.shieldPercentByMorale * this.shieldPercentBySmithies; } }

		private float shieldPercentByMorale { get { return this.values.shieldPercentByMorale; } set { this.values.shieldPercentByMorale = value; } }

		private float shieldPercentBySmithies { get { return this.values.shieldPercentBySmithies; } set { this.values.shieldPercentBySmithies = value; } }

		public float damagePercent { get { return this.values.damagePercent; } private set { this.values.damagePercent = value; } }

		/// <summary>
		/// The setter also records the score in the player's statistics under KingOfTheHillPoints
		/// and raises onKingPointsChanged with the new value.
		/// </summary>
		public float kingOfTheHillScore {
			get {
				return this.values.kingOfTheHillScore;
			}
			set {
				this.stats.Set(PlayerStatistic.Key.KingOfTheHillPoints, value);
				this.values.kingOfTheHillScore = value; this.onKingPointsChanged.Invoke(value);
			}
		}

		public int currentUnitsCount {
			get { return this.values.currentUnitsCount; }
			private set { this.values.currentUnitsCount = value; }
		}

		public int currentUnitsMaxCount {
			get { return this.values.currentUnitsMaxCount; }
			private set { this.values.currentUnitsMaxCount = value; }
		}

		/// <summary>
		/// Reads as 0 whenever smithies are ignored, whether by the player flag or by the
		/// NoSmithies battle flag, while the stored value is kept; RecalculateCoefficients copies
		/// this into the weapon level.
		/// </summary>
		public int smithyLevel {
			get { return this.ignoreSmithies == false ? this.values.smithyLevel : 0; }
			private set { this.values.smithyLevel = value; }
		}

		public int smithyCount { get { return this.values.smithyCount; } private set { this.values.smithyCount = value; } }

		public bool hasAnyActionComplete { get { return this.values.hasAnyActionComplete; } private set { this.values.hasAnyActionComplete = value; } }

		public float sendDefeatTimer { get { return this.values.sendDefeatTimer; } private set { this.values.sendDefeatTimer = value; } }

		public float sendVictoryTimer { get { return this.values.sendVictoryTimer; } private set { this.values.sendVictoryTimer = value; } }

		public float surrenderTimer { get { return this.values.surrenderTimer; } private set { this.values.surrenderTimer = value; } }

		/// <summary>
		/// The NoMorale battle flag forces true no matter what was stored, so setting false has no
		/// effect while that flag is present.
		/// </summary>
		public bool ignoreMorale {
			get {
				if (this.battle.ContainsFlag(BattleFlags.NoMorale) == true) return true;
				return this.values.ignoreMorale;
			}
			set { this.values.ignoreMorale = value; }
		}

		public bool ignoreSmithies {
			get {
				if (this.battle.ContainsFlag(BattleFlags.NoSmithies) == true) return true;
				return this.values.ignoreSmithies;
			}
			set { this.values.ignoreSmithies = value; }
		}

		/// <summary>
		/// Set only by the constructor from the hero's settings, so it stays 0 when there is no
		/// hero, and the skillEnergy setter then clamps every value to 0.
		/// </summary>
		public float maxSkillEnergy { get; private set; }

		/// <summary>
		/// Asked of the race on first read and cached; later changes to hero, skin or colour are
		/// not picked up once cached.
		/// </summary>
		public int maxWeaponLevel {
			get {
				if (this._maxWeaponLevel < 0) this._maxWeaponLevel = this.race.GetMaxWeaponLevel(this.heroInfo, this.skinIndex, this.info.color);
				return this._maxWeaponLevel;
			}
		}

		/// <summary>
		/// Under the NoSkills flag the getter returns minSkillEnergy instead of the stored value,
		/// except for a local human player when ShowMySkills is also set. The setter clamps: with a
		/// max of 100 and a min of 0, assigning 130 stores 100.
		/// </summary>
		public float skillEnergy {
			get {
				if (this.battle.ContainsFlag(BattleFlags.NoSkills) == true &&
					(this.battle.ContainsFlag(BattleFlags.ShowMySkills) == false || this.isLocal == false || this.isBot == true)) return this.minSkillEnergy;
				return this.values.skillEnergy;
			}
			set { this.values.skillEnergy = Mathf.Clamp(value, this.minSkillEnergy, this.maxSkillEnergy); }
		}

		public float specialSkillCooldown { get { return this.values.specialSkillCooldown; } set { this.values.specialSkillCooldown = value; } }

		/// <summary>
		/// Also true whenever minSkillEnergy is above zero, as in the forever skill state.
		/// </summary>
		public bool hasSpecialSkill { get { return this.values.hasSpecialSkill || minSkillEnergy > 0f; } set { this.values.hasSpecialSkill = value; } }

		/// <summary>
		/// Number of morale levels, read from the battle's morale table in the constructor;
		/// OnUnitLost uses it to scale energy.
		/// </summary>
		public float maxMoraleLevel { get; private set; }

		public int currentMoraleIndex { get { return this.values.currentMoraleIndex; } private set { this.values.currentMoraleIndex = value; } }

		/// <summary>
		/// Only the first reason other than None is kept; listeners hear about it unless the player
		/// has disconnected.
		/// </summary>
		public Battle.Results.DefeatStatus defeatStatus {
			get { return this.values.defeatReason; }
			private set {
				if (this.values.defeatReason != Battle.Results.DefeatStatus.None) return; // Причина уже определена
				if (this.values.defeatReason == value) return; // То же самое значение
				this.values.defeatReason = value;
				if (this.hasBeenDisconnected == false) this.onDefeatStatusChangedEvent.Invoke(value);
			}
		}
		public Battle.Results.DefeatStatus preDefeatReason { get { return this.values.preDefeatReason; } private set { this.values.preDefeatReason = value; } }

		/// <summary>
		/// Any change of the flag, whether to true or back to false, raises
		/// onDefeatStatusChangedEvent with Disconnect.
		/// </summary>
		public bool hasBeenDisconnected {
			get {
				return this._hasBeenDisconnected;
			}
			set {
				if (this._hasBeenDisconnected == value) return;
				this._hasBeenDisconnected = value;
				this.onDefeatStatusChangedEvent.Invoke(Battle.Results.DefeatStatus.Disconnect);
			}
		}

		/// <summary>
		/// Setting it raises onMoraleChanged; while true, the moralePoints and currentMoraleLevel
		/// setters ignore assignments.
		/// </summary>
		public bool isMoraleFrozen { get { return this.values.isMoraleFrozen; } set { this.values.isMoraleFrozen = value; this.onMoraleChanged.Invoke(this); } }
		/// <summary>
		/// A null level is stored but leaves currentMoraleIndex at its previous value.
		/// </summary>
		public MoraleInfo.Level currentMoraleLevel {
			get { return this.values.currentMoraleLevel; }
			private set {
				if (this.isMoraleFrozen == true) return;
				this.values.currentMoraleLevel = value;
				if (value == null) return;
				this.currentMoraleIndex = this.battle.morale.GetLevelIndex(value);
			}
		}

		public SkillPointsFilter glowFilter { get { return this.values.glowFilter; } private set { this.values.glowFilter = value; } }
		public float glowTimer { get { return this.values.glowTimer; } private set { this.values.glowTimer = value; } }

		/// <summary>
		/// Every Player reads Battle.current, so all of these members need a running battle.
		/// </summary>
		private Battle battle { get { return Battle.current; } }

		public Vector2 position { get { return Vector2.zero; } }
		public Vector2 prevPosition { get { return Vector2.zero; } }

		/// <summary>
		/// Takes the starting unit and cap counts from the battle's unit manager, with the cap
		/// written straight into the Values field through the out argument, then tells listeners
		/// and lets the race finish loading with this player's hero, skins and colour.
		/// </summary>
		public void OnLateInit() {

			this.currentUnitsCount = 0;
			this.currentUnitsMaxCount = 0;
			var count = 0;
			this.battle.units.GetCurrentCounts(this, out count, out this.values.currentUnitsMaxCount);
			this.currentUnitsCount = count;
			this.onUnitsChanged.Invoke(this);
			this.onUnitsMaxChanged.Invoke(this);
			
			this.ignoreMorale = this.battle.ContainsFlag(BattleFlags.NoMorale);
			this.race.OnLoadLate(this.battle.map, this.heroInfo, this.skinIndex, this.skinBuildingIndex, this.info.color);

		}

		/// <summary>
		/// The emotion is sent as an RPC; the handler below finds this player's hero view in the
		/// HUD and plays it, and does nothing when no view matches.
		/// </summary>
		public void SendEmotion(int emotionIndex) {
			this.RPC(SendEmotion_RPC, emotionIndex);
		}
		
		[RPC]
		private void SendEmotion_RPC(int emotionIndex) {
			
			var heroView = this.battle.GetRoot().hudScreen.activeHeroViews.FirstOrDefault(x => x.player == this);
			if (heroView != null) {
				heroView.PlayEmotion(emotionIndex);
			}
			
		}

		[RPC]
		private void OnPlayerDisconnected_RPC() {
			Debug.Log("<OnPlayerDisconnected_RPC");
		}

		[RPC]
		private void OnPlayerSurrender_RPC() {
			Debug.Log("<OnPlayerSurrender_RPC");
			// The status is set first so that ForceDefeat runs with Surrender already recorded; a
			// reason set earlier is kept, because the setter accepts only the first one.
			this.defeatStatus = Battle.Results.DefeatStatus.Surrender;
			this.battle.gameMod.ForceDefeat(this, Battle.Results.DefeatStatus.Surrender);
		}

		/// <summary>
		/// Only sends the RPC; the surrender takes effect in OnPlayerSurrender_RPC when the call is
		/// delivered.
		/// </summary>
		public void Surrender() {
			Debug.Log(">Surrender");
			this.RPC(OnPlayerSurrender_RPC);
		}

		public void SetDefeatStatus(Battle.Results.DefeatStatus reason) {
			this.defeatStatus = reason;
		}

		/// <summary>
		/// dead is set before the ended check, so a repeat call still raises onDeadChanged but
		/// returns before the units, stats or defeat message are touched a second time. The first
		/// call marks the player as not the winner, gives up units (possibly after a surrender
		/// delay) and starts the one-second defeat send.
		/// </summary>
		public void Defeat(Battle.Results.DefeatStatus reason) {
			this.defeatStatus = reason;
			this.dead = true;
			if (this.ended == true) return;
			this.ended = true;
			this.stats.winner = false;
			this.DefeatAllUnits(reason);

			this.SendDefeat(reason);
		}

		/// <summary>
		/// Counts down the delay started by SendDefeat and acts once, on the tick where it reaches
		/// zero or below. Bots and remote players never call Battle.Defeat; only a local human
		/// reports the stored preDefeatReason to the battle.
		/// </summary>
		private void UpdateDefeatSendTimer(float deltaTime) {
			if (this.sendDefeatTimer <= 0f) return;

			this.sendDefeatTimer -= deltaTime;
			if (this.sendDefeatTimer <= 0f) {
				if (this.isBot == true || this.isLocal == false) {
					
					// In a custom game room a bot marks its defeat as sent, and when every player
					// in the battle is a bot with its defeat sent, Victory(true) is called on this
					// player.
					if (CustomGameManager.IsInRoom() == true && this.isBot == true) {
						
						this.isDefeatSent = true;

						if (battle.players.players.All(x => x.isBot == true && x.isDefeatSent == true) == true) {
							
							this.Victory(true);
						
						}
					
					}
					
					return;
				}

				Debug.Log("==== Defeat: " + (this.isBot == false && this.isLocal == true ? true : false) + ", Color = " + this.info.color + ", name = " + this.name);
				this.battle.Defeat(this.preDefeatReason);
			}
		}

		/// <summary>
		/// Runs once per player because of isDefeatSent; the reason is held in preDefeatReason
		/// until UpdateDefeatSendTimer passes it on one second later.
		/// </summary>
		public void SendDefeat(Battle.Results.DefeatStatus reason) {
			Debug.Log("Try SendDefeat: " + this.isDefeatSent + ", " + reason + ", " + (int)reason);
			if (this.isDefeatSent == true) return;
			this.isDefeatSent = true;
			Debug.Log("SendDefeat: " + reason);
			this.preDefeatReason = reason;
			this.sendDefeatTimer = 1f;
		}

		/// <summary>
		/// A victory response skips the dead and ended checks and sends immediately with the
		/// response flag. Otherwise a dead or already ended player is ignored, and the victory is
		/// sent at once when instant, or after a one-second timer run by AdvanceTick.
		/// </summary>
		public void Victory(bool instant = false, bool victoryResponse = false) {

			if (victoryResponse == true) {
				this.SendVictory(true);
				return;
			}

			if (this.dead == true) return;
			if (this.ended == true) return;

			this.ended = true;
			
			if (instant == true) {
				this.SendVictory();
				return;
			}

			this.sendVictoryTimer = 1f;

		}

		private void UpdateVictoryTimer(float deltaTime) {

			if (this.sendVictoryTimer <= 0f) return;

			this.sendVictoryTimer -= deltaTime;
			if (this.sendVictoryTimer <= 0f) {
				this.SendVictory();
			}

		}

		/// <summary>
		/// Marks the player as winner in the statistics for everyone, but only a local human tells
		/// the battle about the victory.
		/// </summary>
		private void SendVictory(bool victoryResponse = false) {
			this.stats.winner = true;
			Debug.Log(string.Format("==== Victory: {0}, Color = {1}, name = {2}", (this.isBot == false && this.isLocal == true ? true : false), this.info.color, this.name));
			Debug.Log(this.stats.Get(PlayerStatistic.Key.KingOfTheHillPoints) + " :: " + this.values.kingOfTheHillScore);
			if (this.isBot == false && this.isLocal == true) this.battle.Victory(victoryResponse);
		}

		public void Quit() {
			Debug.Log(string.Format("Quit: {0}", (this.isBot == false && this.isLocal == true ? true : false)));
			if (this.isBot == false && this.isLocal == true) this.battle.Quit(forced: true);
		}

		/// <summary>
		/// A surrender with a positive surrenderTimeout only starts the timer and shows the
		/// surrender state on this player's points; UpdateSurrenderTimer hands the units over when
		/// it runs out. Any other reason, or a timeout of zero or less, hands them over at once.
		/// </summary>
		private void DefeatAllUnits(Battle.Results.DefeatStatus reason) {
			if (Battle.current == null) return;

			var surrenderTimeout = Battle.current.parameters.common.surrenderTimeout;
			if (surrenderTimeout <= 0f || reason != Battle.Results.DefeatStatus.Surrender) {
				this.OnDefeatAllUnits();
				return;
			} else {

				this.surrenderTimer = surrenderTimeout;
				var points = Battle.current.gameplay.points;
				for (int i = 0; i < points.Count; ++i) {
					var pt = points[i];
					if (pt.GetOwner() != this) continue;
					pt.ShowSurrender();
				}

			}
		}

		/// <summary>
		/// Every owned point stops firing and is caught by the neutral player, all unit groups
		/// change owner to neutral, and both counters are zeroed before coefficients are rebuilt
		/// and listeners told.
		/// </summary>
		public void OnDefeatAllUnits() {
			foreach (var point in this.battle.gameplay.points) {
				if (point.GetOwner() != this) continue;
				point.viewController.visual.StopFire();
				point.baseModule.OnCatch(this.battle.players.neutral);
			}

			this.battle.units.ChangeOwner(this, this.battle.players.neutral);
			this.currentUnitsCount = 0;
			this.currentUnitsMaxCount = 0;
			this.RecalculateCoefficients();
			this.onUnitsChanged.Invoke(this);
			this.onUnitsMaxChanged.Invoke(this);
		}

		/// <summary>
		/// Ignoring morale sets speed and attack back to their base values and the morale shield
		/// factor to 1 until IgnoreMoraleEnd.
		/// </summary>
		public void IgnoreMoraleBegin() {
			this.ignoreMorale = true;
			this.RecalculateCoefficients();
		}

		public void IgnoreMoraleEnd() {
			// Written straight to the stored flag, so when the NoMorale battle flag is present
			// morale stays ignored after the end.
			this.values.ignoreMorale = this.battle.ContainsFlag(BattleFlags.NoMorale);
			this.RecalculateCoefficients();
		}

		/// <summary>
		/// The weapon level is compared before and after; only when it changed does each owned
		/// smithy play the downgrade animation. Example: with two active smithies the weapon level
		/// drops from 2 to 0, because smithyLevel reads as 0 while smithies are ignored.
		/// </summary>
		public void IgnoreSmithysBegin() {
			var oldLevel = this.GetCurrentWeapon();
			this.ignoreSmithies = true;
			this.RecalculateCoefficients();
			if (oldLevel != this.GetCurrentWeapon()) {
				var smithies = this.battle.gameplay.GetSmithies(x => x.GetOwner() == this);
				foreach (var smithy in smithies) {
					this.OnPointDeactivated(smithy.baseModule.buildingInfo, smithy.GetPosition());
				}
			}
		}

		/// <summary>
		/// Mirror of IgnoreSmithysBegin: each owned smithy plays the upgrade animation only when
		/// lifting the ignore raises the weapon level again.
		/// </summary>
		public void IgnoreSmithysEnd() {
			var oldLevel = this.GetCurrentWeapon();
			this.ignoreSmithies = false;
			this.RecalculateCoefficients();
			if (oldLevel != this.GetCurrentWeapon()) {
				var smithies = this.battle.gameplay.GetSmithies(x => x.GetOwner() == this);
				foreach (var smithy in smithies) {
					this.OnPointActivated(smithy.baseModule.buildingInfo, smithy.GetPosition());
				}
			}
		}

		public void OnOwnerPointsChanged() {
			if (this.battle.players.me != this) return;
		}

		/// <summary>
		/// Called from the constructor; a bot is registered with the AI using the algorithm chosen
		/// in the map preferences.
		/// </summary>
		public void Init() {
			this.pointsUpgradeCoefficient = 1f;

			if (this.isBot == true) this.battle.ai.Register(this, this.battle.map.preferences.aiAlgorithm);
		}

		/// <summary>
		/// Collects the upgrade parameters the given building allows for this hero into a pooled
		/// list, asks the race for the matching buildings, then returns the temporary list to the
		/// pool.
		/// </summary>
		public void GetBuildingsList(BuildingInfo forBuilding, List<BuildingInfo> outputList) {
			var containsList = ListPool<BuildingParametersInfo>.Get();
			forBuilding.parameters.GetUpgrades(this.heroInfo, containsList);
			this.race.GetBuildingsListContains(this.heroInfo, this.skinIndex, this.info.color, outputList, containsList);
			ListPool<BuildingParametersInfo>.Release(containsList);
		}

		#region Conditions

		/// <summary>
		/// Neutral players get 1 from this and the other coefficient getters below, so
		/// player-specific bonuses never apply to them.
		/// </summary>
		public float GetUpgradeTimeCoefficient() {
			if (this.info.isNeutral == true) return 1f;
			return this.pointsUpgradeCoefficient;
		}

		public float GetDamageCoefficient() {
			if (this.info.isNeutral == true) return 1f;
			return this.damagePercent * this.unitsAttackCoefficient;
		}

		/// <summary>
		/// Without a sabotage modifier the full product is returned; with one, its flags decide
		/// which factors are left out. Example: units shield 1.2, morale 0.8, smithies 1.5 gives
		/// 1.44, and a sabotage with ignoreSmithies set gives 1.2 × 0.8 = 0.96.
		/// </summary>
		public float GetShieldCoefficient(PointsSabotage.Modificator sabotage = null) {
			if (this.info.isNeutral == true) return 1f;
			if (sabotage == null) return this.shieldPercent * this.unitsShieldCoefficient;
			var res = this.unitsShieldCoefficient;
			if (sabotage.ignoreMorale == false) res *= this.shieldPercentByMorale;
			if (sabotage.ignoreSmithies == false) res *= this.shieldPercentBySmithies;
			return res;
		}

		public float GetSpeedCoefficient(bool withoutMorale = false) {
			if (this.info.isNeutral == true || withoutMorale == true) return defaultSpeedCoefficient;
			return this.speedPercent;
		}

		/// <summary>
		/// Production slows as the player nears the cap: the rate is 1 below half, 0.75 from half,
		/// 0.5 from three quarters and 0 at or above the cap, then scaled by
		/// pointsProductionSpeedCoefficient. Example: 30 units against a cap of 40 gives 0.75, so
		/// the rate is 0.5.
		/// </summary>
		public float GetIncreaseRate() {
			if (this.info.isNeutral == true) return 1f;
			float rate = 1f;
			// Float division: with a cap of zero, any units give infinity and rate 0, while zero
			// units give NaN, which fails every comparison and leaves the rate at 1.
			var rt = (float)(this.currentUnitsCount) / this.GetUnitsMaxCount();
			if (rt >= 1f) rate = 0f;
			else if (rt >= 0.75f) rate = 0.5f; // 50%
			else if (rt >= 0.5f) rate = 0.75f; // 75%
			return rate * this.pointsProductionSpeedCoefficient;
		}

		/// <summary>
		/// The raw cap scaled by the battle's production multiplier; for example 40 with a
		/// multiplier of 1.5 gives 60.
		/// </summary>
		public float GetUnitsMaxCount() {
			return this.currentUnitsMaxCount * this.battle.parameters.buildings.productionLimitMultiplier;
		}

		/// <summary>
		/// Losses add to the counter, truncated to an int. Units lost to defence give no energy;
		/// other losses give energy that falls as morale rises. Example: 5 morale levels, index 1,
		/// 2 energy per unit, 3 units lost gives 2 × 3 × 3 = 18, and at index 4 it gives 0.
		/// </summary>
		public void OnUnitLost(float count, PlayerStatistic.Key reason, bool addEnergy = true) {
			this.unitsLostCounter += (int)count;
			if (reason != PlayerStatistic.Key.UnitsDeadByDefense) {
				if (addEnergy == true && this.heroInfo != null) {
					var ePerUnit = this.heroInfo.energyPerUnit.Get();
					// В ином случае (высокий дух) даём меньше энергии
					var energy = ePerUnit * (this.maxMoraleLevel - this.currentMoraleIndex - 1) * count;
					this.AddEnergy(energy);
				}
			}

			this.onUnitLost.Invoke(this);
		}

		/// <summary>
		/// Goes through the skillEnergy getter and setter, so the result is clamped between min and
		/// max, and under NoSkills the starting value is minSkillEnergy.
		/// </summary>
		public void AddEnergy(float value) {
			var skillEnergy = this.skillEnergy;
			skillEnergy += value;
			this.skillEnergy = skillEnergy;
		}

		public float GetUnitsCount() {
			return this.currentUnitsCount;
		}

		/// <summary>
		/// Neutral players can always build; others may if the current count plus the new units
		/// stays within the scaled cap.
		/// </summary>
		public bool CanBuild(int count) {
			if (info.isNeutral == true) return true;
			return GetUnitsCount() + count <= GetUnitsMaxCount();
		}

		/// <summary>
		/// The count is kept at zero or above, so a large negative amount gives 0, not a negative
		/// total.
		/// </summary>
		public void AddUnits(int count) {
			this.currentUnitsCount = Mathf.Max(0, this.values.currentUnitsCount + count);
			this.RecalculateCoefficients();
			this.onUnitsChanged.Invoke(this);
		}

		public void SubtractUnits(int count) {
			this.currentUnitsCount = Mathf.Max(0, this.currentUnitsCount - count);
			this.RecalculateCoefficients();
			this.onUnitsChanged.Invoke(this);
		}

		/// <summary>
		/// Unlike the unit count, the cap is not clamped and can go below zero.
		/// </summary>
		public void AddMaxUnits(int count) {
			this.currentUnitsMaxCount += count;
			this.RecalculateCoefficients();
			this.onUnitsMaxChanged.Invoke(this);
		}

		public void SubtractMaxUnits(int count) {
			this.currentUnitsMaxCount -= count;
			this.RecalculateCoefficients();
			this.onUnitsMaxChanged.Invoke(this);
		}

		/// <summary>
		/// Counts owned smithies that are not disabled, stores that raw count in smithyCount, and
		/// then caps the level at maxWeaponLevel. Example: 4 active smithies with a max of 3 give a
		/// count of 4 and a level of 3.
		/// </summary>
		public void RecalculateSmithyLevel() {
			var count = 0;
			var points = this.battle.gameplay.points;
			for (int i = 0; i < points.Count; ++i) {
				var pt = points[i];
				if (pt.GetOwner() != this) continue;
				if (pt.baseModule.type != PointInfo.Type.Smithy) continue;
				if (pt.baseModule.values.isDisabled == true) continue;
				count++;
			}

			this.smithyCount = count;

			if (count == 0) {
				this.smithyLevel = 0;
				return;
			}

			if (count > this.maxWeaponLevel) count = this.maxWeaponLevel;
			this.smithyLevel = count;
		}

		/// <summary>
		/// Order matters: the smithy level is recounted first, the weapon level copied from it, and
		/// the smithy building of that level (none at level 0) then feeds the speed, shield and
		/// attack refreshes.
		/// </summary>
		public void RecalculateCoefficients() {

			this.RecalculateSmithyLevel();
			this.currentWeaponLevel = this.smithyLevel;
			
			var currentSmithy = this.currentWeaponLevel != 0 ? this.GetBuildingInfo(PointInfo.Type.Smithy, this.currentWeaponLevel) : null;
			this.RefreshSpeedPercent();
			this.RefreshShieldPercent(currentSmithy);
			this.RefreshAttackPercent(currentSmithy);

		}

		/// <summary>
		/// Computes the combined shield multiplier for a given morale value without storing it,
		/// using the current weapon level's smithy.
		/// </summary>
		public float GetShieldPercent(float morale) {

			var currentSmithy = this.currentWeaponLevel != 0 ? this.GetBuildingInfo(PointInfo.Type.Smithy, this.currentWeaponLevel) : null;
			float byMorale;
			float bySmithy;
			this.CalcShieldPercent(currentSmithy, morale, out byMorale, out bySmithy);
			return byMorale * bySmithy;

		}

		/// <summary>
		/// Speed depends only on morale: the level for the current points gives the speed percent,
		/// or the base speed while morale is ignored.
		/// </summary>
		public void RefreshSpeedPercent() {
			if (this.ignoreMorale == true) {
				this.speedPercent = defaultSpeedCoefficient;
			} else {
				this.speedPercent = defaultSpeedCoefficient * this.battle.morale.GetSpeedPercent(this.battle.morale.GetLevelFromPoints(this.moralePoints));
			}
		}

		public void RefreshShieldPercent(BuildingInfo smithy) {
			float byMorale;
			float bySmithy;
			this.CalcShieldPercent(smithy, this.moralePoints, out bySmithy, out byMorale);
			this.shieldPercentBySmithies = bySmithy;
			this.shieldPercentByMorale = byMorale;
		}

		/// <summary>
		/// Each factor falls back to 1: the smithy one when there is no smithy building, the morale
		/// one when morale is ignored.
		/// </summary>
		public void CalcShieldPercent(BuildingInfo smithy, float morale, out float shieldBySmithies, out float shieldByMorale) {
			shieldBySmithies = smithy != null ? smithy.parameters.shieldGlobalPercent : 1f;
			shieldByMorale = this.ignoreMorale == false ? this.battle.morale.GetShieldPercent(this.battle.morale.GetLevelFromPoints(morale)) : 1f;
		}

		/// <summary>
		/// Damage is the smithy's global damage percent (1 without a smithy) multiplied by the
		/// morale damage percent for the current level, unless morale is ignored.
		/// </summary>
		public void RefreshAttackPercent(BuildingInfo smithy) {
			var percent = 1f;
			if (smithy != null) percent = smithy.parameters.damageGlobalPercent;
			if (this.ignoreMorale == true) {
				this.damagePercent = percent;
			} else {
				this.damagePercent = percent * this.battle.morale.GetDamagePercent(this.battle.morale.GetLevelFromPoints(this.moralePoints));
			}
		}

		/// <summary>
		/// Same calculation as RefreshAttackPercent for a given morale value, returning the result
		/// without storing it.
		/// </summary>
		public float CalcAttackPercent(float morale) {
			var currentSmithy = this.currentWeaponLevel != 0 ? this.GetBuildingInfo(PointInfo.Type.Smithy, this.currentWeaponLevel) : null;
			var percent = currentSmithy != null ? currentSmithy.parameters.damageGlobalPercent : 1f;
			if (this.ignoreMorale == true) {
				return percent;
			}
			return percent * this.battle.morale.GetDamagePercent(this.battle.morale.GetLevelFromPoints(morale));
		}

		/// <summary>
		/// After the counts are rebuilt, a building marked to play a units animation starts an
		/// upgrade animation at its position with the new weapon level; the task is stored in both
		/// the live list and Values so it survives a state copy.
		/// </summary>
		public void OnPointActivated(BuildingInfo buildingInfo, Vector2 position) {
			this.RecalculateSmithyLevel();
			this.RecalculateCoefficients();

			if (buildingInfo != null && buildingInfo.parameters.playUnitsAnimation == true) {
				var task = new UnitAnimationTask(this, position, buildingInfo.parameters.unitsAnimationRangeVelocity, 3f, UnitAnimationTask.AnimationType.Upgrade, this.GetCurrentWeapon());
				this.unitAnimationTasks.Add(task);
				this.values.unitAnimationTaskValues.Add(task.values);
			}
		}

		/// <summary>
		/// Same as OnPointActivated, but the animation plays as a downgrade.
		/// </summary>
		public void OnPointDeactivated(BuildingInfo buildingInfo, Vector2 position) {
			this.RecalculateSmithyLevel();
			this.RecalculateCoefficients();

			if (buildingInfo != null && buildingInfo.parameters.playUnitsAnimation == true) {
				var task = new UnitAnimationTask(this, position, buildingInfo.parameters.unitsAnimationRangeVelocity, 3f, UnitAnimationTask.AnimationType.Downgrade, this.GetCurrentWeapon());
				this.unitAnimationTasks.Add(task);
				this.values.unitAnimationTaskValues.Add(task.values);
			}
		}

		#endregion

		#region Info

		/// <summary>
		/// These lookups are keyed by this player's hero, skin index and colour in the race data;
		/// the weapon lookup also uses the current weapon level.
		/// </summary>
		public UnitInfo GetUnitInfo() {
			return this.race.GetUnitInfo(this.heroInfo, this.skinIndex, this.info.color);
		}
		
		/// <summary>
		/// Counts points of the given type owned by this player.
		/// </summary>
		public int GetBuildingsCount(PointInfo.Type type) {
			return this.battle.gameplay.GetPointsCount(info => info.baseModule.type == type && info.GetOwner() == this);
		}
		
		public int GetMaxBuildingLevel(PointInfo.Type type) {
			return this.race.GetMaxBuildingLevel(this.heroInfo, this.skinBuildingIndex, this.info.color, type);
		}
		
		/// <summary>
		/// A null parameters object gives null; otherwise the type and level it carries are looked
		/// up.
		/// </summary>
		public BuildingInfo GetBuildingInfo(BuildingParametersInfo buildingParameters) {
			if (buildingParameters == null) return null;
			return this.GetBuildingInfo(buildingParameters.type, buildingParameters.level);
		}
		
		public BuildingInfo GetBuildingInfo(PointInfo.Type type, int level) {
			return this.race.GetBuildingInfo(this.heroInfo, this.skinBuildingIndex, this.info.color, type, level);
		}
		
		public WeaponInfo GetWeaponInfo() {
			return this.race.GetWeaponInfo(this.heroInfo, this.skinIndex, this.info.color, this.currentWeaponLevel);
		}
		
		public SkillEffectInfo GetSkillEffectInfo() {
			return this.race.GetSkillEffectInfo(this.heroInfo, this.skinIndex, this.info.color);
		}
		
		/// <summary>
		/// Base units speed times the morale speed coefficient, or times 1 when morale is skipped
		/// or the player is neutral.
		/// </summary>
		public float GetUnitsSpeed(bool withoutMorale = false) {
			return this.unitsSpeed * this.GetSpeedCoefficient(withoutMorale);
		}
		
		public int GetCurrentWeapon() {
			return this.currentWeaponLevel;
		}
		
		#endregion

		#region Miscellaneous
		
		public ResourceAuto GetWinBackground() {
			return this.race.GetWinBackground(this.heroInfo, this.skinIndex, this.info.color);
		}
		
		/// <summary>
		/// Colours depend only on the player's colour slot in the race data, not on hero or skin.
		/// </summary>
		public Color GetDeathColor() {
			return this.race.GetDeathColor(this.info.color);
		}

		public Color GetTextColor() {
			return this.race.GetTextColor(this.info.color);
		}

		public Color GetBackgroundColor() {
			return this.race.GetBackgroundColor(this.info.color);
		}

		public Color GetSelectionColor() {
			return this.race.GetSelectionColor(this.info.color);
		}

		#endregion

		#region Moral system

		/// <summary>
		/// Spends only when enough points are available, else leaves them unchanged and returns
		/// false. Example: with 5 points, spending 6 fails and spending 5 leaves 0.
		/// </summary>
		public bool SpendBattlePoints(float points) {
			if (this.CanSpendBattlePoints(points) == true) {
				this.battlePoints -= points;
				return true;
			}
			return false;
		}

		public float GetBattlePoints() {
			return this.battlePoints;
		}

		public float GetAllBattlePoints() {
			return this.allBattlePoints;
		}

		/// <summary>
		/// Overwrites both totals with the given values, with no conversion or check.
		/// </summary>
		public void SyncBattlePoints(float battlePoints, float allBattlePoints) {
			this.battlePoints = battlePoints;
			this.allBattlePoints = allBattlePoints;
		}
		
		public bool CanSpendBattlePoints(float points) {
			if (this.battlePoints >= points) return true;
			return false;
		}

		/// <summary>
		/// Converted points go to the spendable balance and the all-time total. Example: with a
		/// factor of 0.5, adding 10 raises both by 5.
		/// </summary>
		public void AddBattlePoints(float points) {
			var btPoints = points * this.battle.parameters.morale.toBattlePointsConvertFactor;
			this.battlePoints += btPoints;
			this.allBattlePoints += btPoints;
		}
		
		public float GetMoralePoints() {
			return this.moralePoints;
		}
		
		/// <summary>
		/// The distance above the minimum is divided by the configured maximum; for example a
		/// minimum of 0, maximum of 100 and 40 points give 0.4.
		/// </summary>
		public float GetMoralePercent() {
			return (this.moralePoints - this.battle.parameters.morale.minValue) / this.battle.parameters.morale.maxValue;
		}
		
		public MoraleInfo.Level GetMoraleLevel() {
			return this.currentMoraleLevel;
		}

		/// <summary>
		/// The level index and the fractional progress into that level both come from the morale
		/// table for the current points.
		/// </summary>
		public void GetMoraleProgress(out int level, out float currentLevelProgress) {
			level = this.battle.morale.GetLevelIndexFromPoints(this.moralePoints, out currentLevelProgress);
		}
		
		/// <summary>
		/// A fractional level is turned into morale points through the table; the level, the
		/// last-add tick used by the subtract cooldown, and the coefficients all follow, and the
		/// result is always true. No clamp is applied here, unlike SetMoralePoints.
		/// </summary>
		public bool SetMoraleLevel(float level) {
			this.moralePoints = this.battle.morale.GetPointsForLevel(level);
			this.currentMoraleLevel = this.battle.morale.GetLevelFromPoints(this.moralePoints);
			this.moraleCooldownLastAddTick = Battle.current.GetTick();
			this.RecalculateCoefficients();
			this.onMoraleChanged.Invoke(this);
			return true;
		}
		
		/// <summary>
		/// Keeps the fractional progress. Example: at level 1 with 0.4 progress, adding 2 sets
		/// level 3.4.
		/// </summary>
		public bool AddMoraleLevel(int level) {
			int index;
			float progress;
			this.GetMoraleProgress(out index, out progress);
			return this.SetMoraleLevel(index + progress + level);
		}
		
		/// <summary>
		/// Only the whole index is used, so progress is dropped. Example: at 2.6 stars, subtracting
		/// 1 sets level 1.0.
		/// </summary>
		public bool SubtractMoraleLevel(int level) {
			int index;
			float progress;
			this.GetMoraleProgress(out index, out progress);
			return this.SetMoraleLevel(index - level);
		}

		public float GetMoralePointsFromLevel(float level) {
			return this.battle.morale.GetMoralePointsFromLevel(level);
		}

		/// <summary>
		/// Whole level plus progress, so 2 levels and 0.6 progress read as 2.6 stars.
		/// </summary>
		public float GetMoraleStarsCount() {
			int index;
			float progress;
			this.GetMoraleProgress(out index, out progress);
			return index + progress;
		}
		
		/// <summary>
		/// Points are clamped to the battle's morale range, and the last-add tick is reset as in
		/// SetMoraleLevel.
		/// </summary>
		public void SetMoralePoints(float points) {
			this.moralePoints = Mathf.Clamp(points, this.battle.parameters.morale.minValue, this.battle.parameters.morale.maxValue);
			this.currentMoraleLevel = this.battle.morale.GetLevelFromPoints(this.moralePoints);
			this.moraleCooldownLastAddTick = Battle.current.GetTick();
			this.RecalculateCoefficients();
			this.onMoraleChanged.Invoke(this);
		}
		
		/// <summary>
		/// Returns false for neutral players or when morale is already at the maximum. The gain is
		/// points × moraleIncreaseCoefficient × pointsIncreaseMultiplier, times the AI coefficient
		/// for campaign bots. Example: 10 × 1.2 × 1 × 1 adds 12, clamped to the maximum. Resetting
		/// the last-add tick delays the timed decay in SubtractMoralePoints.
		/// </summary>
		public bool AddMoralePoints(float points) {
			if (this.info.isNeutral == true) return false; // Нейтралы не имеют дух

			var oldValue = this.moralePoints;
			var maxValue = this.battle.parameters.morale.maxValue;
			if (oldValue >= maxValue) return false;
			
			var levelCooldownCoeff = 1f;
			var ai6Complexity = this.aiComplexityInfo as AI6ComplexityInfo;
			if (this.isBot == true && CampaignManager.IsActive() == true && ai6Complexity != null && ai6Complexity.shared != null) {
				levelCooldownCoeff = ai6Complexity.shared.increaseMoraleCoefficient;
			}
			oldValue += points * this.moraleIncreaseCoefficient * this.battle.parameters.morale.pointsIncreaseMultiplier * levelCooldownCoeff;
			
			this.moralePoints = Mathf.Clamp(oldValue, this.battle.parameters.morale.minValue, maxValue);
			this.currentMoraleLevel = this.battle.morale.GetLevelFromPoints(this.moralePoints);
			this.moraleCooldownLastAddTick = Battle.current.GetTick();
			this.RecalculateCoefficients();
			this.onMoraleChanged.Invoke(this);
			return true;
		}

		/// <summary>
		/// Returns false for neutral players or when morale is already at the minimum. With
		/// checkTime, it also returns false until the current level's subtractCooldown has passed
		/// since the last morale gain. The loss is points × pointsDecreaseMultiplier, clamped, and
		/// the last-add tick is not changed.
		/// </summary>
		public bool SubtractMoralePoints(float points, bool checkTime = false) {
			if (this.info.isNeutral == true) return false; // Нейтралы не имеют дух

			var oldValue = this.moralePoints;
			var minValue = this.battle.parameters.morale.minValue;
			if (oldValue <= minValue) return false;
			if (checkTime == true && Battle.current.time.IsPast(this.moraleCooldownLastAddTick, this.GetMoraleLevel().subtractCooldown.Get()) == false) return false;
			oldValue -= points * this.battle.parameters.morale.pointsDecreaseMultiplier;
			this.moralePoints = Mathf.Clamp(oldValue, this.battle.parameters.morale.minValue, this.battle.parameters.morale.maxValue);
			this.currentMoraleLevel = this.battle.morale.GetLevelFromPoints(this.moralePoints);
			this.RecalculateCoefficients();
			this.onMoraleChanged.Invoke(this);
			return true;
		}

		#endregion

		#region Updates
		
		/// <summary>
		/// Per-frame view work: when the filter in the state differs from the one last applied on
		/// this client, as after a restore, it is applied again.
		/// </summary>
		public void Update(float deltaTime) {

			if (this.localGlowFilter != this.glowFilter) {
				this.ApplyPointGlowFilter(this.glowFilter);
			}

		}

		/// <summary>
		/// Only this client's own player advances the glow timer.
		/// </summary>
		private void UpdateGlowTimer(float deltaTime) {
			if (Battle.current.players.me != this) return;
			this.glowTimer += deltaTime;
		}

		/// <summary>
		/// Fixed per-tick order: the unit count is rebuilt before hasAnyUnits is checked, timers
		/// and energy move next, morale decays, and the defeat and victory send timers run last.
		/// </summary>
		public void AdvanceTick(float deltaTime) {

			this.UpdateGlowTimer(deltaTime);
			this.RecalcUnitsCount();
			this.CheckHasAnyUnits();
			this.OnUnitAnimationTaskAdvanceTick(deltaTime);
			this.AddPassiveEnergy(deltaTime);
			this.UpdateSurrenderTimer(deltaTime);
			
			this.UpdateMorale(deltaTime);

			// The cooldown may drop slightly below zero; every check only tests whether it is
			// above zero.
			if (this.specialSkillCooldown > 0f) this.specialSkillCooldown -= deltaTime;
			this.UpdateDefeatSendTimer(deltaTime);
			this.UpdateVictoryTimer(deltaTime);

		}

		/// <summary>
		/// Decay is paused while a PlayersIncreaseMorale modificator is attached and when there is
		/// no current level. Time builds up, scaled for campaign bots, and each time it reaches the
		/// level's subtractPointsTime one cooldown-checked subtraction runs and the remainder is
		/// kept. Example: with an interval of 5, a timer of 5.01 subtracts once and leaves 0.01.
		/// </summary>
		private void UpdateMorale(float deltaTime) {
			
			var hasIncreaseMoraleModificator = this.HasAnyModificator<PlayersIncreaseMorale.Modificator>();
			if (hasIncreaseMoraleModificator == true) {
				return;
			}
			
			var level = this.GetMoraleLevel();
			if (level == null) {
				return;
			}
			
			var levelCooldownCoeff = 1f;
			var ai6Complexity = this.aiComplexityInfo as AI6ComplexityInfo;
			if (this.isBot == true && CampaignManager.IsActive() == true && ai6Complexity != null && ai6Complexity.shared != null) {
				levelCooldownCoeff = ai6Complexity.shared.decreaseMoraleCooldownCoefficient;
			}
			
			this.moraleTimer += deltaTime * levelCooldownCoeff;
			if (this.moraleTimer >= level.subtractPointsTime.Get()) {
				this.moraleTimer -= level.subtractPointsTime.Get();
				this.SubtractMoralePoints(level.subtractPointsValue.Get(), true);
			}
			
		}

		/// <summary>
		/// The parameter is the tick's delta time. Units are handed to neutral once, on the tick
		/// the timer reaches zero or below; after that the early return keeps it from running
		/// again.
		/// </summary>
		private void UpdateSurrenderTimer(float timeout) {
			if (this.surrenderTimer <= 0f) return;
			this.surrenderTimer -= timeout;
			if (this.surrenderTimer > 0f) return;
			this.OnDefeatAllUnits();
		}

		/// <summary>
		/// Every task is advanced first, and only when at least one is finished are finished
		/// entries removed from both the live list and the Values list.
		/// </summary>
		private void OnUnitAnimationTaskAdvanceTick(float deltaTime) {
			var needToDestroy = false;
			for (int i = 0; i < this.unitAnimationTasks.Count; ++i) {
				var animationTask = this.unitAnimationTasks[i];
				animationTask.AdvanceTick(deltaTime);
				needToDestroy |= animationTask.isNeedToDestroy;
			}

			if (needToDestroy == false) return;

			this.unitAnimationTasks.RemoveAll(x => x.isNeedToDestroy == true);
			this.values.unitAnimationTaskValues.RemoveAll(x => x.isNeedToDestroy == true);
		}

		/// <summary>
		/// A positive counted total is enough; with zero counted units a living player still has
		/// units if the player registry finds any.
		/// </summary>
		private void CheckHasAnyUnits() {
			this.hasAnyUnits = this.currentUnitsCount > 0 ? true : (this.dead == false && this.battle.players.HasAnyUnit(this));
		}
		
		private void AddPassiveEnergy(float deltaTime) {
			if (this.heroInfo == null) return;
			var energy = this.heroInfo.passiveEnergyPerSecond.Get() * deltaTime;
			this.AddEnergy(energy);
		}

		/// <summary>
		/// The count is rebuilt from the board: owned non-cave point values (each truncated), owned
		/// unit groups, souls heading to this player that are not being destroyed (one each), and
		/// owned caves. Example: points 12.7 and 5, a group of 8, 2 souls and a cave of 3 give 12 +
		/// 5 + 8 + 2 + 3 = 30.
		/// </summary>
		public void RecalcUnitsCount() {
			
			var value = 0;
			var points = this.battle.gameplay.points;
			for (int i = 0; i < points.Count; ++i) {
				var pt = points[i];
				if (pt.GetOwner() != this) continue;
				if (pt.baseModule.type == PointInfo.Type.Cave) continue;
				value += (int)pt.baseModule.value;
			}
			
			var group = this.battle.units.groups.first;
			UnitGroup tempGroup;
			// next is read before the owner check so the walk continues past groups that belong to
			// others.
			while (group != null) {
				tempGroup = group;
				group = group.next;
				if (tempGroup.owner != this) continue;
				value += tempGroup.count;
			}

			var souls = this.battle.units.souls;
			for (int i = 0; i < souls.Count; ++i) {
				var soul = souls[i];
				if (soul.needToDestroy == true) continue;
				if (soul.targetOwner != this) continue;
				value++;
			}

			for (int i = 0; i < this.battle.gameplay.caves.Count; ++i) {
				var cave = this.battle.gameplay.caves.GetValueAt(i);
				if (cave.owner != this) continue;
				value += (int)cave.value;
			}

			// Coefficients and listeners are updated only when the total changed.
			if (this.currentUnitsCount == value) return;

			this.currentUnitsCount = value;
			this.RecalculateCoefficients();
			this.onUnitsChanged.Invoke(this);
		}
		
		public void RemoveVisualEffects() {

		}

		#endregion

		#region Restore state

		/// <summary>
		/// Run after the battle state has been replaced: the modificator cache and dead listeners
		/// go first, animations are rebuilt from the restored values, coefficients are
		/// recalculated, and every change event is raised so views refresh before the skill icons
		/// are redrawn.
		/// </summary>
		public void RestoreState() {
			
			this.OnAfterRestore();
			this.RestoreUnitAnimationTasks();

			this.RecalculateSmithyLevel();
			this.RecalculateCoefficients();

			this.onUnitsChanged.Invoke(this);
			this.onUnitsMaxChanged.Invoke(this);
			this.onUnitLost.Invoke(this);
			this.onMoraleChanged.Invoke(this);

			this.UpdateSkillPanelIcons();

		}

		/// <summary>
		/// Rebuilds the live tasks from the restored Values entries, discarding any tasks this
		/// client had before.
		/// </summary>
		private void RestoreUnitAnimationTasks() {
			this.unitAnimationTasks.Clear();
			for (int i = 0; i < this.values.unitAnimationTaskValues.Count; ++i) {
				var animationTask = new UnitAnimationTask(this.values.unitAnimationTaskValues[i]);
				this.unitAnimationTasks.Add(animationTask);
			}
		}

		/// <summary>
		/// Refreshes the skill images in this player's hero view, if any, and in the hero skills
		/// panel only when that panel belongs to this player.
		/// </summary>
		public void UpdateSkillPanelIcons() {

			var st = this.battle.GetRoot().GetWindow<GameplayScreen>();
			var hudScreen = st.GetHUD();
			var heroView = hudScreen.activeHeroViews.FirstOrDefault(x => x.player == this);
			if (heroView != null) {
				var plSkills = heroView.GetPlayerSkills();
				plSkills.UpdateSkillImages(this);
			}
			var heroSkills = hudScreen.GetHeroSkillsComponent();
			if (heroSkills == null || heroSkills.owner != this) return;
			heroSkills.UpdateSkillImages(this);

		}

		#endregion

		#region Actions on point

		/// <summary>
		/// Local side of an upgrade: only the four convert or upgrade actions and the COOP gift are
		/// accepted, and only points whose type matches the action and that are not already
		/// upgrading are sent, with the action packed into a byte.
		/// </summary>
		public void UpgradeBuildings(List<Point> points, Action upgradeAction) {
			if (upgradeAction != Action.ConvertToHouse &&
				upgradeAction != Action.ConvertToSmithy && 
				upgradeAction != Action.ConvertToTower && 
				upgradeAction != Action.UpgradeToNextLevel && 
				upgradeAction != Action.COOPGift) return;

			var pointsIds = new List<int>();
			for (var i = 0; i < points.Count; ++i) {
				var pt = points[i].info as PointInfo;
				if (pt.baseModule.CompareType(upgradeAction) == true && pt.baseModule.IsUpgrading() == false) pointsIds.Add(pt.index);
			}
			if (pointsIds.Count > 0) this.RPC(UpgradeBuildings_RPC, pointsIds, (byte)upgradeAction);
		}

		[RPC]
		public void UpgradeBuildings_RPC(List<int> pointIdx, byte upgradeAction) {

			if (this.enableUpgrades == false) return;

			this.hasAnyActionComplete = true;
			var action = (Action)upgradeAction;

			// In COOP mode the first ally is the gift recipient; a gift with no ally is dropped
			// before any point is touched.
			var friend = Battle.current.parameters.common.mode == BRINOLIO.Database.Map.Mode.COOP ? Battle.current.players.GetAllies(this).FirstOrDefault() : null;
			if (action == Action.COOPGift && friend == null) return;

			DebutPlayer.AddDebutePoints(pointIdx);

			for (var i = 0; i < pointIdx.Count; ++i) {
				var pointInfo = this.battle.gameplay.GetPointInfo(pointIdx[i]);
				if (pointInfo == null) continue;
				if (pointInfo.GetOwner() != this) continue;
				if (pointInfo.HasAnyModificator<PointsCastBuilding.Modificator>()) continue;
				switch (action) {
					case Action.ConvertToHouse: {
							if (pointInfo.baseModule.type == PointInfo.Type.House) continue;
							if (pointInfo.HasAllowFlag(PointInfo.AllowType.Convert) == false) continue;
							var buildingInfo = this.GetBuildingInfo(PointInfo.Type.House, 1);
							if (buildingInfo == null) continue;
							pointInfo.baseModule.UpgradeTo(buildingInfo, this, false);
							break;
						}
					case Action.ConvertToSmithy: {
							if (pointInfo.baseModule.type == PointInfo.Type.Smithy) continue;
							if (pointInfo.HasAllowFlag(PointInfo.AllowType.Convert) == false) continue;
							var buildingInfo = this.GetBuildingInfo(PointInfo.Type.Smithy, 1);
							if (buildingInfo == null) continue;
							pointInfo.baseModule.UpgradeTo(buildingInfo, this, false);
							break;
						}
					case Action.ConvertToTower: {
							if (pointInfo.baseModule.type == PointInfo.Type.Tower) continue;
							if (pointInfo.HasAllowFlag(PointInfo.AllowType.Convert) == false) continue;
							var buildingInfo = this.GetBuildingInfo(PointInfo.Type.Tower, 1);
							if (buildingInfo == null) continue;
							pointInfo.baseModule.UpgradeTo(buildingInfo, this, false);
							break;
						}
					case Action.UpgradeToNextLevel: {
							if (pointInfo.HasAllowFlag(PointInfo.AllowType.Upgrade) == false) continue;
							var upgradeParameters = pointInfo.baseModule.buildingInfo.parameters.GetUpgrade(this.heroInfo);
							if (upgradeParameters == null) continue;
							var buildingInfo = this.GetBuildingInfo(upgradeParameters);
							pointInfo.baseModule.UpgradeTo(buildingInfo, this, false);
							break;
						}
					// The point is rebuilt as the ally's level-one house and handed to the ally.
					case Action.COOPGift: {
							var buildingInfo = friend.GetBuildingInfo(PointInfo.Type.House, 1);
							if (buildingInfo == null) continue;
							pointInfo.baseModule.UpgradeTo(buildingInfo, friend, false);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Returns false while a skill awaits a target or when the input is empty. For each source
		/// other than the target, the count comes from the input percent, or from a hypnosis
		/// percent on a point owned by someone else (40 becomes 0.4). A point holding at least one
		/// unit sends at least one.
		/// </summary>
		public bool MoveUnits(IEnumerable<Point> from, Point to) {
			if (this.battle.skills.HasAwaitingSkill(this) == true) return false;
			if (from == null || from.Any() == false || to == null) return false;

			var toInfo = to.info as PointInfo;
			if (toInfo == null) return false;

			var fromIdx = new List<int>();
			var percents = new List<int>();
			var percent = this.battle.input.GetPercent();
			foreach (var point in from) {
				var fromInfo = point.info as PointInfo;
				if (fromInfo == null || fromInfo.index == toInfo.index) continue;
				fromIdx.Add(fromInfo.index);
				var onePercent = percent;
				if (fromInfo.GetOwner() != this) {
					var hypM = fromInfo.GetFirstOrDefaultModificator<BRINOLIO.Database.EnergySkills.Modificators.PointsHypnosis.Modificator>(x => x.owner == this);
					if (hypM != null) {
						var hypnosis = hypM.infoBase as BRINOLIO.Database.EnergySkills.Modificators.PointsHypnosis;
						if (hypnosis != null) onePercent = hypnosis.percent.Get() / 100f;
					}
				}
				var count = fromInfo.baseModule.GetPercent(onePercent);
				if (count < 1 && fromInfo.baseModule.value >= 1f) count = 1;
				percents.Add(count);
			}

			// The arrow sound plays even when nothing is sent; the go sounds and the RPC follow
			// only if some source has a count above zero.
			AudioManager.Play(this.race.audioShowArrow);
			if (fromIdx.Any() == false) return false;
			if (percents.All(x => x == 0) == true) return false;
			AudioManager.Play(this.race.audioUnitsGo);
			AudioManager.Play(AudioManager.StateKey.UnitsGo);
			this.RPC(MoveUnits_RPC, fromIdx, percents, toInfo.index);
			return true;
		}

		/// <summary>
		/// Returns true when an amulet on the target matches the relation between the two owners
		/// through its reverseUnitsFilter; the caller then skips that source. The shared list is
		/// cleared before returning.
		/// </summary>
		private bool CheckBlockingModificator(PointInfo pointFrom, PointInfo pointTo) {
			pointTo.GetModificators(this.tempAmuletModificators);
			var allowed = false;
			var players = this.battle.players;
			for (var i = 0; i < this.tempAmuletModificators.Count; ++i) {
				var modificator = this.tempAmuletModificators[i];
				if (players.CompareMyRelations(pointFrom.GetOwner(), pointTo.GetOwner(), modificator.info.reverseUnitsFilter) == true) {
					allowed = true;
					break;
				}
			}
			this.tempAmuletModificators.Clear();
			return allowed;
		}

		/// <summary>
		/// Reused buffers for the modificator queries; GetModificators clears the target list
		/// before filling it.
		/// </summary>
		private readonly List<BRINOLIO.Database.EnergySkills.Modificators.PointsHypnosis.Modificator> tempHypnosisModificators = new List<BRINOLIO.Database.EnergySkills.Modificators.PointsHypnosis.Modificator>();
		private readonly List<PointsAmulet.Modificator> tempAmuletModificators = new List<PointsAmulet.Modificator>();

		[RPC]
		public void MoveUnits_RPC(List<int> pointIndexes, List<int> pointValues, int toIndex) {

			if (this.enableUnitsMoving == false) return;

			if (pointIndexes == null || pointValues == null || pointIndexes.Count != pointValues.Count) return;

			DebutPlayer.AddDebutePoints(pointIndexes);
			DebutPlayer.AddDebutePoint(toIndex);

			this.hasAnyActionComplete = true;
			var toPoint = this.battle.gameplay.GetPointInfo(toIndex);
			for (var i = 0; i < pointIndexes.Count; ++i) {
				var fromPoint = this.battle.gameplay.GetPointInfo(pointIndexes[i]);
				if (this.CheckBlockingModificator(fromPoint, toPoint) == true) continue;
				var fromIsFriend = fromPoint.values.skills.SkillsOfType<BRINOLIO.Database.Skills.PointsHypnosis.Modificator>().Any(x => x.newOwner == this);
				if (fromPoint.HasAnyModificator<PointsMagnet.Modificator>()) continue;
				fromPoint.GetModificators(this.tempHypnosisModificators, x => x.owner == this && x.isUsed == true);
				for (var j = 0; j < this.tempHypnosisModificators.Count; ++j) {
					if (this.tempHypnosisModificators[j].owner == this) {
						fromIsFriend = true;
						break;
					}
				}
				fromIsFriend |= this.battle.players.isMeCheck != null && this.battle.players.isMeCheck();
				if (fromIsFriend == false && fromPoint.GetOwner() != this) continue;
				fromPoint.Go(toPoint, pointValues[i]);
				for (var j = 0; j < this.tempHypnosisModificators.Count; ++j) {
					this.tempHypnosisModificators[j].OnUsed();
				}
			}

		}

		#endregion

		#region Actions with skills

		public void ActivateSkill(SkillItem skill) {
			this.ActivateSkill(skill, false);
		}

		/// <summary>
		/// The skill is sent by slot index packed into a byte, so slots must be below 256; the
		/// handler looks the item up by slot for this player.
		/// </summary>
		public void ActivateSkill(SkillItem skill, bool byTouch) {
			this.RPC(ActivateSkillBySlot_RPC, (byte)skill.slotIndex, byTouch);
		}

		[RPC]
		public void ActivateSkillBySlot_RPC(byte slot, bool byTouch) {

			var skillItem = this.battle.skills.FindItemBySlotIndex(this, slot);
			if (skillItem == null) return;
			skillItem.OnActivate(byTouch);

		}

		/// <summary>
		/// Same as activation by slot, but the item is found by its skill id.
		/// </summary>
		[RPC]
		public void ActivateSkill_RPC(long id, bool byTouch) {
			
			var skillItem = this.battle.skills.FindItem(this, id);
			if (skillItem == null) return;
			skillItem.OnActivate(byTouch);

		}

		public void CancelSkill(SkillItem skill) {
			this.RPC(CancelSkill_RPC, skill.skillData.id);
		}

		[RPC]
		public void CancelSkill_RPC(long id) {

			var skillItem = this.battle.skills.FindItem(this, id);
			if (skillItem == null) return;
			skillItem.OnCancel();

		}

		/// <summary>
		/// The position travels as two floats and is rebuilt into a vector by the handler.
		/// </summary>
		public void ActivateSkillElement(SkillElement skillElement, Vector2 position) {
			this.RPC(ActivateSkillElement_RPC, skillElement.skillItem.skillData.id, (byte)skillElement.index, position.x, position.y);
		}

		[RPC]
		public void ActivateSkillElement_RPC(long skillId, byte elementIndex, float x, float y) {

			var skillItem = this.battle.skills.FindItem(this, skillId);
			if (skillItem == null) return;
			skillItem.ActivateElement(elementIndex, new Vector2(x, y));

		}

		public void DeactivateSkillElement(SkillElement skillElement, bool onlyForMe) {
			this.RPC(DectivateSkillElement_RPC, skillElement.skillItem.skillData.id, (byte)skillElement.index, onlyForMe);
		}

		/// <summary>
		/// With onlyForMe set, each client other than the one controlling this player ignores the
		/// call.
		/// </summary>
		[RPC]
		public void DectivateSkillElement_RPC(long skillId, byte elementIndex, bool onlyForMe) {
			if (onlyForMe == true
			 && this != this.battle.players.me) return;
			
			var skillItem = this.battle.skills.FindItem(this, skillId);
			if (skillItem == null) return;
			skillItem.OnDeactivateElement(elementIndex);
		}

		public void UseSkill(SkillData skillData) {
			var curSkill = this.battle.skills.FindItem(this, skillData.id);
			if (curSkill == null) return;
			this.UseSkill(curSkill);
		}

		/// <summary>
		/// Special skills need their cooldown at zero or below; others need enough energy. Every
		/// other skill of this player is cancelled before this one is toggled.
		/// </summary>
		public void UseSkill(SkillItem skillItem) {
			if (skillItem.skillData.isSpecial == true) {
				if (skillItem.owner.specialSkillCooldown > 0f) return;
			} else {
				if (skillItem.skillData.energy > this.skillEnergy) return;
			}

			this.battle.skills.CancelAll(this, skillItem);
			skillItem.Toggle(false);
		}

		public void SetSkillDraginig(bool isDraging) {
			this.RPC(SetSkillDraginig_RPC, isDraging);
		}
		
		[RPC]
		public void SetSkillDraginig_RPC(bool isDraging) {
			this.isSkillDragging = isDraging;
		}

		/// <summary>
		/// Same checks as UseSkill, but the skill is toggled for dragging and the dragging state is
		/// sent to every client.
		/// </summary>
		public void OnSkillBeginDrag(SkillData skillData, Vector2 dragPosition) {
			this.battle.input.OnMove(dragPosition);
			var skillItem = this.battle.skills.FindItem(this, skillData.id);
			if (skillItem == null) return;
			if (skillItem.skillData.isSpecial == true) {
				if (skillItem.owner.specialSkillCooldown > 0f) return;
			} else {
				if (skillItem.skillData.energy > this.skillEnergy) return;
			}
			this.battle.skills.CancelAll(this, skillItem);
			skillItem.Toggle(true);
			this.SetSkillDraginig(true);
		}

		public void OnSkillDrag(SkillData skillData, Vector2 dragPosition) {
			this.battle.input.DisableMultiselect();
			this.battle.input.OnMove(dragPosition);
		}

		public void OnSkillEndDrag(SkillData skillData, Vector2 dragPosition) {
			this.battle.input.OnMove(dragPosition);
			this.SetSkillDraginig(false);
			this.battle.skills.OnDragEnd();
		}

		public void OnSkillCancelDrag(SkillData skillData) {
			this.battle.skills.CancelAll(this, null);
		}

		#endregion

		#region Modificators manager

		/// <summary>
		/// Lazy cache of modificator objects built from Values.modificatorIds; OnAfterRestore sets
		/// it to null so the next read rebuilds it from the restored ids.
		/// </summary>
		private List<ModificatorBase> _modificators;

		private List<ModificatorBase> modificators {
			get {
				if (this._modificators != null) return this._modificators;
				this._modificators = new List<ModificatorBase>();
				// Ids the skill system cannot resolve are skipped, so the cache can hold fewer
				// entries than the id list.
				for (var i = 0; i < this.values.modificatorIds.Count; ++i) {
					var mod = Battle.current.skills.GetModificator(this.values.modificatorIds[i]);
					if (mod == null) continue;
					this._modificators.Add(mod);
				}
				return this._modificators;
			}
		}

		public Vector2 GetEffectOffset(SkillType skillType) {
			return Vector2.zero;
		}

		/// <summary>
		/// Duplicates are ignored, and the object list and the id list are updated together so they
		/// stay in step.
		/// </summary>
		public void AddModificator(ModificatorBase modificator) {
			if (this.modificators.Contains(modificator)) return;
			this.modificators.Add(modificator);
			this.values.modificatorIds.Add(modificator.uniqueId);
		}

		public void RemoveModificator(ModificatorBase modificator) {
			if (this.modificators.Contains(modificator) == false) return;
			this.modificators.Remove(modificator);
			this.values.modificatorIds.Remove(modificator.uniqueId);
		}

		public bool HasAnyModificator<T>(Func<T, bool> predicate = null) where T : ModificatorBase {
			var node = this.GetFirstOrDefaultModificator(predicate);
			return node != null;
		}

		/// <summary>
		/// Returns the first attached modificator of type T that passes the optional predicate, or
		/// null.
		/// </summary>
		public T GetFirstOrDefaultModificator<T>(Func<T, bool> predicate = null) where T : ModificatorBase {
			for (int i = 0; i < this.modificators.Count; ++i) {
				var node = this.modificators[i] as T;
				if (node == null) continue;
				if (predicate != null && predicate(node) == false) continue;
				return node;
			}
			return null;
		}

		public void GetModificators<T>(List<T> target, Func<T, bool> predicate = null) where T : ModificatorBase {
			target.Clear();
			for (int i = 0; i < this.modificators.Count; ++i) {
				var node = this.modificators[i] as T;
				if (node == null || predicate != null && predicate(node) == false) continue;
				target.Add(node);
			}
		}

		/// <summary>
		/// Assigning dead to itself raises onDeadChanged, so listeners see the restored value.
		/// </summary>
		public void OnAfterRestore() {
			this._modificators = null;
			this.dead = this.dead;
		}

		public bool ContainsModificator<T>() where T : ModificatorBase {
			var list = this.modificators;
			for (int j = 0; j < list.Count; ++j) {
				if (list[j] is T) return true;
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Raises the change events again with the current values, without changing any state.
		/// </summary>
		public void Reset() {
			this.onMoraleChanged.Invoke(this);
			this.onUnitsChanged.Invoke(this);
			this.onUnitsMaxChanged.Invoke(this);
			this.onKingPointsChanged.Invoke(this.kingOfTheHillScore);
		}

		public void SetSkillAllowed(int slotIndex, bool allowed) {
			enableSkills[slotIndex] = allowed;
		}

		public bool IsSkillAllowed(int slotIndex) {
			return enableSkills[slotIndex];
		}

		public void SetSkillForeverState(bool value) {
			this.RPC(SetSkillForeverState_RPC, value);
		}

		[RPC]
		public void SetSkillForeverState_RPC(bool value) {
			if (value == true) {
				this.minSkillEnergy = this.maxSkillEnergy;
				this.skillCooldownCoefficient = 100f;
			} else {
				this.minSkillEnergy = 0f;
				this.skillCooldownCoefficient = 1f;
			}

			this.skillEnergy = Mathf.Max(this.minSkillEnergy, this.skillEnergy);
			this.onUnitLost.Invoke(this);
		}

		/// <summary>
		/// Releases what the player holds: modificator ids, network registration, hero and race
		/// assets, all event listeners, and tweens started under sendDefeatTag.
		/// </summary>
		public void Unload() {
			if (this.values != null) this.values.modificatorIds.Clear();

			this.UnregisterNetworkObject();
			this.tempHypnosisModificators.Clear();
			
			if (this.heroInfo != null) this.heroInfo.OnUnload();
			this.race.OnUnload();

			this.onMoraleChanged.RemoveAllListeners();
			this.onDeadChanged.RemoveAllListeners();
			this.onUnitsChanged.RemoveAllListeners();
			this.onUnitsMaxChanged.RemoveAllListeners();
			this.onUnitLost.RemoveAllListeners();
			this.onSkillUsed.RemoveAllListeners();
			this.onSkillCanceled.RemoveAllListeners();
			this.onKingPointsChanged.RemoveAllListeners();
			this.onDefeatStatusChangedEvent.RemoveAllListeners();

			TweenerGlobal.instance.removeTweens(this.sendDefeatTag);
		}

		/// <summary>
		/// Applies only on this client's own player. The glow timer restarts when the filter
		/// changes, both the state and local copies are updated, and every point reapplies its
		/// glow.
		/// </summary>
		public void ApplyPointGlowFilter(SkillPointsFilter pointsFilter) {

			if (this.battle.players.me != this) return;
			if (this.glowFilter != pointsFilter) this.glowTimer = 0f;
			this.glowFilter = pointsFilter;
			this.localGlowFilter = pointsFilter;
			
			var points = this.battle.gameplay.points;
			for (var i = 0; i < points.Count; ++i) {
				points[i].ApplyPointGlowFilter();
			}

		}

		/// <summary>
		/// Object key for this player's tweens, used by Unload to remove them.
		/// </summary>
		private readonly object sendDefeatTag = new object();

		#region Events

		/// <summary>
		/// Event types used by the listener fields above.
		/// </summary>
		public class PlayerChangedEvent : SimpleEvent<Player> { }

		public class PlayerSkillUsedEvent : SimpleEvent<Player, SkillItem> { }

		public class PlayerSkillCanceledEvent : SimpleEvent<Player, SkillItem> { }

		public class PlayerDeadChangedEvent : SimpleEvent { }

		public class KingPointsChangedEvent : SimpleEvent<float> { }

		public class DefeatStatusChangedEvent : SimpleEvent<Battle.Results.DefeatStatus> { }

		#endregion

	}

}

/*
 * Keeps the battle's moving unit groups and the souls spawned from units: it sends units along
 * routes between points, advances them each tick and rebuilds them from saved state. Groups live
 * in an intrusive linked list, and units, unit values, groups, group values and soul states are
 * recycled through object pools. The pools are built in Init on every OnLoadBegin, and the soul
 * drawer is built in OnLoadEnd, so ticking and soul spawning need both load steps to have run
 * first. The unit and group id counters are kept in the battle's current state, so restoring a
 * state also restores them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database;
using static BRINOLIO.Database.BattleParametersInfo.Souls;
using BRINOLIO.Database.EnergySkills;
using ShortWay = BRINOLIO.Database.EnergySkills.Modificators.PointsShortWay.Modificator;
using Sabotage = BRINOLIO.Database.EnergySkills.Modificators.PointsSabotage.Modificator;
using FlyingUnits = BRINOLIO.Database.EnergySkills.Modificators.PointsFlyingUnits.Modificator;
using BRINOLIO.Extensions;
using static BRINOLIO.Gameplay.BattleState.Groups;
using static BRINOLIO.Gameplay.BattleState.Souls;
using Route = BRINOLIO.Gameplay.Modules.Routes.Module.Route;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using GameplayComponent = BRINOLIO.UI.Gameplay.Gameplay.GameplayComponent;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Units
{
	[Serializable]
	public class Module : ModuleBase
	{
		/// <summary>
		/// Raised only by Go_INTERNAL, and only when a new group is created; merged sends, sabotage
		/// groups and route clones do not raise it.
		/// </summary>
		public class OnSendGroup : ME.Events.SimpleEvent<UnitGroup>
		{
		}

		public readonly OnSendGroup onSendGroup = new OnSendGroup();

		public const float UNITS_SOUND_PASSIVE_PLAY_FROM = 3f;

		public const float UNITS_SOUND_PASSIVE_PLAY_TO = 10f;

		/// <summary>
		/// Points limit from gameplay; sets the size of the unit, unit value and soul state pools
		/// and is read again on each load.
		/// </summary>
		private uint capacity;

		/// <summary>
		/// Template that is never changed; copying it into a pooled Values wipes whatever the
		/// previous unit left in it.
		/// </summary>
		private readonly Unit.Values emptyUnitValues = new Unit.Values();

		private UnitSoulDrawer unitSoulDrawer;

		[NonSerialized] internal ME.FSREngineRenderer render;

		[NonSerialized] public IntrusiveList<UnitGroup> groups = new IntrusiveList<UnitGroup>();

		[NonSerialized] private ObjectPool<Unit> unitsPoolFree;

		[NonSerialized] private ObjectPool<Unit.Values> unitValuesPoolFree;

		[NonSerialized] private ObjectPool<UnitGroup> groupsPoolFree;

		[NonSerialized] private ObjectPool<Soul> soulssStatePoolFree;

		[NonSerialized] private ObjectPool<Group> groupValuesPoolFree;

		public List<UnitSoul> souls = new List<UnitSoul>();

		[NonSerialized] public Unit[] unitsSerialized;

		/// <summary>
		/// Reused buffer returned by GetFilteredGroup, so each call overwrites the list that
		/// earlier callers still hold.
		/// </summary>
		[NonSerialized] private readonly List<UnitGroup> tmpFiltered = new List<UnitGroup>();

		public override ModuleGroup group => ModuleGroup.Gameplay;

		public Module(Battle battle, GameplayComponent root) : base(battle, root)
		{
			render = this.battle.GetRender();
		}

		/// <summary>
		/// Both id counters restart at 0 on each load. DeallocateGroups runs before Init, so on the
		/// first load the pools do not exist yet and it returns early.
		/// </summary>
		public override void OnLoadBegin(Action callback)
		{
			uniqueId = 0;
			groupUniqueId = 0;
			DeallocateGroups(groups);
			capacity = GetCapacity();
			// The value passed is the unit capacity times Unit.spriteShiftsCount; for example, a
			// limit of 200 with 4 shifts passes 800.
			render.Emit(capacity * Unit.spriteShiftsCount);
			Init();
			base.OnLoadBegin(callback);
		}

		public override void OnLoadEnd()
		{
			// AdvanceTick and SpawnSoul call this drawer, so neither may run before OnLoadEnd.
			unitSoulDrawer = new UnitSoulDrawer(root);
			base.OnLoadEnd();
		}

		public override void AdvanceTick(float deltaTime)
		{
			// The render counter is reset before any group advances, so each tick counts from
			// zero.
			render.ResetCounter();
			UnitGroup unitGroup = groups.first;
			while (unitGroup != null)
			{
				// The next node is taken before advancing, because RemoveGroup unlinks the current
				// node and clears its values.
				UnitGroup unitGroup2 = unitGroup;
				unitGroup = unitGroup.next;
				unitGroup2.AdvanceTick(deltaTime);
				// A group is dropped only when it is both dead and closed; a dead group that is
				// still open stays in the list.
				if (!unitGroup2.IsAlive() && unitGroup2.IsClosed())
				{
					RemoveGroup(unitGroup2);
				}
			}

			for (int i = 0; i < souls.Count; i++)
			{
				UnitSoul unitSoul = souls[i];
				unitSoul.AdvanceTick(deltaTime);
				if (unitSoul.needToDestroy)
				{
					// Destroyed souls stay in the list until the RemoveAll below, which keeps the
					// loop indices valid while iterating.
					unitSoul.Destroy(true);
				}
			}

			souls.RemoveAll((UnitSoul x) => x.needToDestroy == true);
			unitSoulDrawer.UpdateSouls(souls);
			base.AdvanceTick(deltaTime);
		}

		/// <summary>
		/// Order matters: the group gets OnRemove while still linked, then it is unlinked, then it
		/// is cleared and pooled.
		/// </summary>
		public void RemoveGroup(UnitGroup group)
		{
			group.OnRemove();
			groups.Remove(group);
			DeallocateGroup(group);
		}

		/// <summary>
		/// For example, a points limit of 100 gives pools of 100 units, 400 unit values and 100
		/// soul states. The group and group value pools take their size from pool.unitGroups
		/// instead.
		/// </summary>
		public void Init()
		{
			capacity = GetCapacity();
			unitsPoolFree = new ObjectPool<Unit>(capacity);
			unitValuesPoolFree = new ObjectPool<Unit.Values>(capacity * 4);
			uint capacity2 = battle.parameters.pool.unitGroups;
			groupsPoolFree = new ObjectPool<UnitGroup>(capacity2);
			groupValuesPoolFree = new ObjectPool<Group>(capacity2);
			soulssStatePoolFree = new ObjectPool<Soul>(capacity);
			PoolItem.CreatePool<UnitSoul>(Battle.current.parameters.pool.souls);
			PoolItem.CreatePool<UnitSoulInfo>(Battle.current.parameters.pool.souls);
		}

		public uint GetCapacity()
		{
			return (uint)battle.gameplay.GetPointsLimit();
		}

		/// <summary>
		/// Stored in the battle's current state rather than in this module, so a restored state
		/// carries its counter with it.
		/// </summary>
		public int uniqueId
		{
			get => battle.currentState.groups.lastUnitUniqueId;
			set => battle.currentState.groups.lastUnitUniqueId = value;
		}

		public int groupUniqueId
		{
			get => battle.currentState.groups.lastGroupUniqueId;
			set => battle.currentState.groups.lastGroupUniqueId = value;
		}

		public override void OnUnload(Action callback)
		{
			if (this == null) return;
			render.CleanUp();
			unitsPoolFree.Clear();
			unitValuesPoolFree.Clear();
			groupsPoolFree.Clear();
			groupValuesPoolFree.Clear();
			onSendGroup.RemoveAllListeners();
			// After unload the group list is null, so anything that walks groups, including
			// AdvanceTick, must not run again.
			groups = null;
			if (unitSoulDrawer != null)
			{
				unitSoulDrawer.Unload();
			}

			base.OnUnload(callback);
		}

		public Battle GetBattle()
		{
			return battle;
		}

		/// <summary>
		/// Post-increment returns the current value and then advances it; after a load the first id
		/// handed out is 0.
		/// </summary>
		public int GetUniqueId()
		{
			return uniqueId++;
		}

		public int GetGroupUniqueId()
		{
			return groupUniqueId++;
		}

		/// <summary>
		/// The route search depends on the source point's modifiers. A FlyingUnits modifier with no
		/// fly group gets a flying route. Otherwise, a used ShortWay without a group uses Find.
		/// Otherwise FindUnlocked is used. If no route is found, nothing is sent.
		/// </summary>
		public void Go(PointInfo from, PointInfo to, int value, Player defaultOwner = null)
		{
		    var direction = false;
				Route route = null;
				if (from.HasAnyModificator<FlyingUnits>(x => x.flyGroup == null))
				{
					route = battle.routes.FindFlyingRoute(from, to, out direction);
				}
				else if (from.HasAnyModificator<ShortWay>(x => x.isUsed && !x.hasGroup))
				{
					route = battle.routes.Find(from, to, out direction);
			}
			else
				route = battle.routes.FindUnlocked(from, to, out direction);
				if (route == null)
					return;
			Go_INTERNAL(direction, route, value, defaultOwner);
		}

		/// <summary>
		/// Always creates its own group on an unlocked route, with no owner passed in. It is never
		/// merged into an existing group and it does not raise onSendGroup.
		/// </summary>
		public void GoForSabotage(PointInfo from, PointInfo to, int count, Sabotage modificator)
		{
			var dir = false;
			Route route = battle.routes.FindUnlocked(from, to, out dir);
			if (route == null)
				return;

			var group = AllocateGroup();
			group.Init(this, GetGroupUniqueId(), dir, route, count, null);
			group.SetSabotage(modificator);
			groups.AddLast(group);
		}

		/// <summary>
		/// A send merges into an open, expandable, non short-way group on the same route and
		/// direction when one exists, and then only its needed count grows. Otherwise a new group
		/// is made and announced.
		/// </summary>
		private void Go_INTERNAL(bool direction, Route route, int count, Player defaultOwner = null)
		{
			var group = FindGroup(route, direction, defaultOwner, (UnitGroup g) => g.isExpandable && g.shortWay == null);
			if (group != null)
			{
				group.AddNeedCount(count);
			}
			else
			{
				var go = CreateGroup(direction, route, count, defaultOwner);
				onSendGroup.Invoke(go);
			}
		}

		private UnitGroup CreateGroup(bool direction, Route route, int count, Player owner = null)
		{
			var group = AllocateGroup();
			group.Init(this, GetGroupUniqueId(), direction, route, count, owner);
			groups.AddLast(group);
			return group;
		}

		/// <summary>
		/// Returns the first match in list order and skips fake groups. When defaultOwner is null,
		/// each group is compared with the current owner of its own source point, and closed groups
		/// never match.
		/// </summary>
		private UnitGroup FindGroup(Route route, bool direction, Player defaultOwner = null,
			Func<UnitGroup, bool> predicate = null)
		{
			var group = groups.first;
			while (group != null)
			{
				var t = group;
				group = group.next;
				if (t.isFake)
					continue;
				var owner = defaultOwner ?? t.fromPoint.GetOwner();
				if (t.owner != owner)
					continue;
				if (predicate != null && predicate.Invoke(t) == false)
					continue;
				if (t.HasRoute(route, direction) && !t.IsClosed())
					return t;
			}
			return null;
		}

		/// <summary>
		/// Compares the route's target point id with the point's index. Matches are appended to the
		/// caller's list, which is not cleared first.
		/// </summary>
		public void FindGroupsByTarget(PointInfo target, LinkedList<UnitGroup> unitGroups)
		{
			var group = groups.first;
			while (group != null)
			{
				if (group.route.toPointId == target.index)
				{
					unitGroups.AddLast(group);
				}

				group = group.next;
			}
		}

		/// <summary>
		/// Same as FindGroupsByTarget, but it matches on the route's source point id instead.
		/// </summary>
		public void FindGroupsBySource(PointInfo source, LinkedList<UnitGroup> unitGroups)
		{
			var group = groups.first;
			while (group != null)
			{
				if (group.route.fromPointId == source.index)
				{
					unitGroups.AddLast(group);
				}

				group = group.next;
			}
		}

		/// <summary>
		/// Routes are compared by reference, and a null owner accepts any owner. The origin group
		/// itself is excluded.
		/// </summary>
		public UnitGroup FindGroupWithSameRoute(UnitGroup originGroup, Player owner = null)
		{
			var group = groups.first;
			while (group != null)
			{
				var t = group;
				group = group.next;
				if (t == originGroup)
					continue;
				if (owner != null && t.owner != owner)
					continue;
				if (t.route == originGroup.route && t.direction == originGroup.direction)
					return t;
			}
			return null;
		}

		public UnitGroup FindGroupById(int id)
		{
			var group = groups.first;
			while (group != null)
			{
				if (group.uniqueId == id)
					return group;
				group = group.next;
			}
			return null;
		}

		/// <summary>
		/// The clone starts with a count of 0 and gets a new unique id. It is appended to the list
		/// without raising onSendGroup.
		/// </summary>
		public UnitGroup CreateGroupCloneByRoute(UnitGroup originGroup, Player owner)
		{
			return CreateGroup(originGroup.direction, originGroup.route, 0, owner);
		}

		/// <summary>
		/// -1 stands for no unit. Any other id is found by a linear scan of every unit in every
		/// group.
		/// </summary>
		public Unit GetUnitById(int id)
		{
			if (id == -1)
				return null;

			var group = groups.first;
			while (group != null)
			{
				var u = group.units.first;
				while (u != null)
				{
					var t = u;
					u = u.next;
					if (t.uniqueId == id)
						return t;
				}
				group = group.next;
			}
			return null;
		}

		public void DespawnUnit(Unit unit)
		{
			unitsPoolFree.Deallocate(unit);
		}

		/// <summary>
		/// Each unit's values reference is cleared before the whole chain goes back to the pool.
		/// </summary>
		public void DespawnUnits(IntrusiveList<Unit> units)
		{
			for (var u = units.first; u != null; u = u.next)
				u.values = null;
			unitsPoolFree.Deallocate(units);
		}

		/// <summary>
		/// The unit and value chains are walked in step. Each value is reset from the template and
		/// attached, and each unit is spawned with the next unique id. For example, with count 3
		/// and a counter at 10, the units get ids 10, 11 and 12.
		/// </summary>
		internal Unit SpawnUnitsWithValues(int count)
		{
			var firstUnit = unitsPoolFree.Allocate(count);
			var firstValue = unitValuesPoolFree.Allocate(count);
			var unit = firstUnit;
			var values = firstValue;
			while (unit != null)
			{
				ResetUnitValues(values);
				unit.values = values;
				unit.Spawn(GetUniqueId());
				unit = unit.next;
				values = values.next;
			}

			return firstUnit;
		}

		private void ResetUnitValues(Unit.Values values)
		{
			values.CopyFrom(emptyUnitValues);
		}

		/// <summary>
		/// When the pool returns null, a new object is made, so allocation can go past the pool
		/// size.
		/// </summary>
		public Soul AllocateSoulState()
		{
			Soul state = soulssStatePoolFree.Allocate();
			if (state != null)
				return state;

			return new Soul();
		}

		public void DeallocateSoulState(Soul soul)
		{
			soulssStatePoolFree.Deallocate(soul);
		}

		public UnitGroup AllocateGroup()
		{
			UnitGroup group = groupsPoolFree.Allocate();
			if (group != null)
				return group;

			return new UnitGroup();
		}

		/// <summary>
		/// Values are cleared before pooling so a reused group starts empty.
		/// </summary>
		public void DeallocateGroup(UnitGroup group)
		{
			group.ClearValues();
			groupsPoolFree.Deallocate(group);
		}

		public void DeallocateGroups(IntrusiveList<UnitGroup> groups)
		{
			// can be called before add load item complete
			if (groupsPoolFree == null)
				return;
			// Every group in the chain is cleared before the whole chain is handed to the pool in
			// one call.
			for (var group = groups.first; group != null; group = group.next)
				group.ClearValues();
			groupsPoolFree.Deallocate(groups);
		}

		public Group AllocateGroupValue()
		{
			Group value = groupValuesPoolFree.Allocate();
			if (value != null)
				return value;
			return new Group();
		}

		public void DeallocateGroupValue(Group value)
		{
			groupValuesPoolFree.Deallocate(value);
		}

		public void DeallocateGroupValues(IntrusiveList<Group> values)
		{
			groupValuesPoolFree.Deallocate(values);
		}

		/// <summary>
		/// Returns the head of a chain without resetting it, unlike SpawnUnitsWithValues.
		/// </summary>
		public Unit.Values AllocateUnitValues(int count)
		{
			return unitValuesPoolFree.Allocate(count);
		}

		public void DeallocateUnitValue(Unit.Values value)
		{
			value.OnDeallocate();
			unitValuesPoolFree.Deallocate(value);
		}

		public void DeallocateUnitValues(IntrusiveList<Unit.Values> values)
		{
			unitValuesPoolFree.Deallocate(values);
		}

		/// <summary>
		/// Hands out a pooled unit with no values attached and no unique id assigned.
		/// </summary>
		internal Unit SpawnUnit()
		{
			return unitsPoolFree.Allocate();
		}

		public List<UnitGroup> GetFilteredGroup(Func<UnitGroup, bool> predicate = null)
		{
			tmpFiltered.Clear();
			foreach (var group in groups)
				if (predicate == null || predicate(group))
					tmpFiltered.Add(group);
			return tmpFiltered;
		}

		/// <summary>
		/// Flying groups are skipped and keep their owner. The next node is read before any change
		/// is made.
		/// </summary>
		public void ChangeOwner(Player oldOwner, Player newOwner)
		{
			UnitGroup unitGroup = groups.first;
			while (unitGroup != null)
			{
				UnitGroup unitGroup2 = unitGroup;
				unitGroup = unitGroup.next;
				if (unitGroup2.isFlying)
				{
					continue;
				}

				if (unitGroup2.HasOwner(oldOwner))
				{
					unitGroup2.ChangeOwnerTo(newOwner);
				}
			}
		}

		/// <summary>
		/// Only closed groups aimed at the target are summed; for example, closed groups of 5 and 3
		/// give 8. A negative total is clamped to 0, and source stays null when no group matches.
		/// </summary>
		public int GetTargetCount(PointInfo target, out PointInfo source)
		{
			var count = 0;
			source = null;
			for (var g = groups.first; g != null; g = g.next)
			{
				if (g.IsClosed() && g.HasTarget(target))
				{
					count += g.count;
					// The source is taken from the first matching group's source point.
					if (source == null) source = g.fromPoint;
				}
			}

			if (count < 0) count = 0;
			return count;
		}

		/// <summary>
		/// True as soon as any group that is still open leaves from the source point.
		/// </summary>
		public bool HasNotClosedGroupFrom(PointInfo source)
		{
			foreach (var g in groups)
			{
				if (!g.IsClosed() && g.HasSource(source))
					return true;
			}
			return false;
		}

		public UnitGroup GetGroupByUnit(Unit unit)
		{
			return groups.FirstOrDefault(group => group.units.Contains(unit));
		}

		/// <summary>
		/// Adds the counts of the owner's groups to the units held in the owner's points. maxValue
		/// comes only from the point sum.
		/// </summary>
		public void GetCurrentCounts(Player owner, out int value, out int maxValue)
		{
			value = 0;
			for (var g = groups.first; g != null; g = g.next)
			{
				if (g.HasOwner(owner)) value += g.count;
			}

			int pointsCount;
			battle.gameplay.SumUnitsInPoints(out pointsCount, out maxValue, p => p.GetOwner() == owner);
			value += pointsCount;
		}

		/// <summary>
		/// Every live group is torn down first: its units are removed, it is unlinked, and its
		/// state link is dropped before pooling. Then one group is rebuilt per saved state, in the
		/// saved order.
		/// </summary>
		public void RestoreGroups(IntrusiveList<Group> groupStates)
		{
			var groupItem = groups.first;
			while (groupItem != null)
			{
				var next = groupItem.next;
				groupItem.RemoveUnits();
				groups.Remove(groupItem);
				groupItem.stateGroup = null;
				DeallocateGroup(groupItem);
				groupItem = next;
			}
			for (var item = groupStates.first; item != null; item = item.next)
			{
				UnitGroup group = AllocateGroup();
				group.Init(this, item);
				group.RestoreUnits();
				groups.AddLast(group);
			}
		}

		/// <summary>
		/// When the effect type has no properties, the delay passed to Init is -1.
		/// </summary>
		public void SpawnSoul(Player unitOwner, Vector2 unitPosition, PointInfo targetPoint,
			Vector2 targetOffset = default, SkillItem plague = null, UnitSoulDrawer.EffectType effectType = UnitSoulDrawer.EffectType.None)
		{
			UnitSoul soul = Battle.current.parameters.pool.souls.Spawn<UnitSoul>();
			var properties = Battle.current.parameters.souls.GetProperties(effectType);
			var delay = properties == null ? -1f : properties.delay;
			soul.Init(this, unitOwner, unitPosition, targetPoint, targetOffset, plague, delay);
			souls.Add(soul);
			unitSoulDrawer.Emit(soul, effectType);
		}

		/// <summary>
		/// Takes the owner, position and plague skill from the unit and uses no effect.
		/// </summary>
		public void SpawnSoul(Unit unit, PointInfo targetPoint, Vector2 targetOffset = default)
		{
			SpawnSoul(unit.owner, unit.position, targetPoint, targetOffset, unit.plagueSkillItem,
				UnitSoulDrawer.EffectType.None);
		}

		public GameplayComponent GetRoot()
		{
			return root;
		}

		/// <summary>
		/// Existing souls are destroyed with false here, unlike the true used in AdvanceTick. New
		/// souls are then spawned from the saved states in order.
		/// </summary>
		public void RestoreSouls(IEnumerable<Soul> soulStates)
		{
			for (var i = 0; i < souls.Count; i++)
				souls[i].Destroy(false);
			souls.Clear();
			foreach (var state in soulStates)
			{
				UnitSoul soul = Battle.current.parameters.pool.souls.Spawn<UnitSoul>();
				soul.Init(this, state);
				souls.Add(soul);
			}
		}
	}
}

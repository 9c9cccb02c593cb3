/*
 * Manages one group of units sent along a route from a source point to a target point. All of its
 * state lives in a Values object owned by a battle-state group, so the properties only read and
 * write through `values`, and `CopyFrom` can snapshot or restore it. `Init` must run first: it
 * binds the state group, sets the route and counters, and lets the source point's modificators
 * react. After that, each `AdvanceTick` releases units from the source in rows of up to eight
 * until the group closes, then moves every unit and delivers arrivals to their point. Units leave
 * the group by arrival, kill, or transfer through `CutUnit`/`InsertUnit`, each keeping the
 * counters and the `unitValues` list in step.
 */
using System;
using System.Collections.Generic;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Routes;
using static BRINOLIO.Gameplay.Modules.Routes.Module;
using System.Linq;
using Serialization;
using UnityEngine;
using Battle = BRINOLIO.Gameplay.Battle;

namespace BRINOLIO.Gameplay.Modules.Units
{
  public class UnitGroup : IntrusiveList<UnitGroup>.Item
  {
    [NonSerialized, SerializationLink, HideInInspector]
    private Module module;

    private BattleState.Groups.Group _stateGroup;

    public int uniqueId
    {
      get => values.uniqueId;
      set => values.uniqueId = value;
    }

    public PointInfo fromPoint => route.GetFrom(direction);
    public PointInfo toPoint => route.GetTo(direction);

    public bool direction
    {
      get => values.direction;
      set => values.direction = value;
    }

    public bool isFlying => route.isFlying;

    public Route route
    {
      get => values.route;
      set => values.route = value;
    }

    public int needCount
    {
      get => values.needCount;
      set => values.needCount = value;
    }

    public int count
    {
      get => values.count;
      set => values.count = value;
    }

    public int spawnedCount
    {
      get => values.spawnedCount;
      set => values.spawnedCount = value;
    }

    public float lastRowDistance
    {
      get => values.lastRowDistance;
      set => values.lastRowDistance = value;
    }

    /// <summary>
    /// Setting this to true from false notifies the source point once; repeated sets to true, or
    /// sets to false, send nothing.
    /// </summary>
    public bool closed
    {
      get => values.closed;

      set
      {
        bool notChanged = values.closed == value;
        values.closed = value;
        if (notChanged == false && value == true)
        {
          fromPoint.OnGroupClosed(this);
        }
      }
    }

    public Player owner
    {
      get => values.owner;
      set => values.owner = value;
    }

    public bool isFake
    {
      get => values.isFake;
      set => values.isFake = value;
    }

    public float fakeAlphaMultiplier
    {
      get => values.fakeAlphaMultiplier;
      set => values.fakeAlphaMultiplier = value;
    }

    public float minFakeAlpha
    {
      get => values.minFakeAlpha;
      set => values.minFakeAlpha = value;
    }

    public float maxFakeAlpha
    {
      get => values.maxFakeAlpha;
      set => values.maxFakeAlpha = value;
    }

    public float fakeBlinkPeriod
    {
      get => values.fakeBlinkPeriod;
      set => values.fakeBlinkPeriod = value;
    }

    public float fakeBlinkTimer
    {
      get => values.fakeBlinkTimer;
      set => values.fakeBlinkTimer = value;
    }

    public bool isMyEnemy
    {
      get => values.isMyEnemy;
      set => values.isMyEnemy = value;
    }

    public float groupSpeedCoefficient
    {
      get => values.groupSpeedCoefficient;
      set => values.groupSpeedCoefficient = value;
    }


    public PointsShortWay shortWay
    {
      get => values.shortWay;
      set => values.shortWay = value;
    }

    public bool hasAnyUnitWithShowTargetFlag
    {
      get => values.hasAnyUnitWithshowTargetFlag;
      set => values.hasAnyUnitWithshowTargetFlag = value;
    }

    private bool firstInside
    {
      get => values.firstInside;
      set => values.firstInside = value;
    }

    private bool ignoreOwner
    {
      get => values.ignoreOwner;
      set => values.ignoreOwner = value;
    }

    public bool isSkeleton
    {
      get => values.isSkeleton;
      private set => values.isSkeleton = value;
    }

    public bool isExpandable
    {
      get => values.isExpandable;
      set => values.isExpandable = value;
    }

    /// <summary>
    /// While the group is still spawning this reports the planned total, and once closed the number
    /// actually alive.
    /// </summary>
    public int progressCount => !closed ? needCount : this.count;
    /// <summary>
    /// While open this takes the midpoint of live and planned units; e.g. count 6 and needCount 20
    /// give 13.
    /// </summary>
    public int aiProgressCount => !closed ? (count + needCount) / 2 : this.count;

    public IntrusiveList<Unit> units = new IntrusiveList<Unit>();

    private bool changeOwner;

    /// <summary>
    /// Rebinding the state group also repoints `values`. With a null group every forwarding
    /// property would dereference a null `values`, so none of them may be used before a group is
    /// set.
    /// </summary>
    public BattleState.Groups.Group stateGroup
    {
      get => _stateGroup;
      set
      {
        _stateGroup = value;
        values = _stateGroup != null ? _stateGroup.values : null;
      }
    }

    public Values values { get; private set; }

    public float minTimeToTarget
    {
      get => values.minTimeToTarget;
      set => values.minTimeToTarget = value;
    }

    public float maxTimeToTarget
    {
      get => values.maxTimeToTarget;
      set => values.maxTimeToTarget = value;
    }

    public float minDistanceToTarget
    {
      get => values.minDistanceToTarget;
      set => values.minDistanceToTarget = value;
    }

    public float rowsOffset
    {
      get => values.rowsOffset;
      set => values.rowsOffset = value;
    }

    /// <summary>
    /// Binds an existing state group without resetting its counters. Only the per-tick minimum
    /// trackers are reset to infinity.
    /// </summary>
    public void Init(Module module, BattleState.Groups.Group stateGroup)
    {
      this.module = module;
      this.stateGroup = stateGroup;
      minTimeToTarget = float.PositiveInfinity;
      minDistanceToTarget = float.PositiveInfinity;
    }

    public void SetSabotage(PointsSabotage.Modificator modificator)
    {
      isFake = true;
    }

    /// <summary>
    /// Reuses the state group already registered under `uniqueId`, or allocates a new one. The
    /// route must be assigned before `owner`, because `fromPoint` is derived from the route and
    /// direction.
    /// </summary>
    public void Init(Module module, int uniqueId, bool direction, Route route, int needCount, Player owner = null)
    {
      stateGroup = Battle.current.currentState.groups.GetByUniqueId(uniqueId);
      if (stateGroup == null)
        stateGroup = Battle.current.currentState.groups.AllocateGroup();

      this.module = module;
      this.uniqueId = uniqueId;
      this.direction = direction;
      fakeAlphaMultiplier = 1;
      groupSpeedCoefficient = 1;
      isExpandable = true;

      this.needCount = needCount;
      count = 0;
      shortWay = null;
      this.route = route;
      this.owner = owner ?? fromPoint.GetOwner();
      // An explicitly given owner stops `AdvanceTick` from closing the group when the source point
      // changes hands.
      this.ignoreOwner = owner != null;
      this.rowsOffset = !isFlying ? this.module.GetBattle().parameters.units.rowsOffset : this.module.GetBattle().parameters.units.flyingRowsOffset;

      var modificators = fromPoint.modificators;
      for (int i = 0; i < modificators.Count; i++)
      {
        if (modificators[i] is PointsModificatorBase modificator == false)
          continue;

        modificator.OnUnitsMoved(this);
      }
      // This is set after the modificators have run, so it starts equal to the final `rowsOffset`.
      // That lets the first tick spawn a row at once.
      lastRowDistance = this.rowsOffset;
      closed = false;
      changeOwner = false;
      firstInside = true;
      hasAnyUnitWithShowTargetFlag = false;
      minTimeToTarget = float.PositiveInfinity;
      minDistanceToTarget = float.PositiveInfinity;
      // The enemy flag is computed against the local player, not against the target point.
      isMyEnemy = !Battle.current.players.InAlliance(this.owner, Battle.current.players.me);
      isSkeleton = fromPoint.baseModule.type == PointInfo.Type.Graveyard;

      UsePointsEnlightenSkill();
    }

    /// <summary>
    /// Runs only when the group crosses between different owners. It hands the group to the first
    /// enlighten modificator on the target whose owner differs from the source's owner.
    /// </summary>
    private void UsePointsEnlightenSkill()
    {
      if (route == null)
        return;
      var fromPoint = route.GetFrom(direction);
      var toPoint = route.GetTo(direction);
      var toOwner = toPoint.GetOwner();
      var fromOwner = fromPoint.GetOwner();
      if (toOwner == fromOwner)
        return;

      var modificators = toPoint.values.skills.SkillsOfType<Database.Skills.PointsEnlighten.Modificator>();
      var enemyEnlighten = modificators.FirstOrDefault(x => x.owner != fromPoint.GetOwner());
      if (enemyEnlighten == null)
        return;
      enemyEnlighten.OnGroupCreated(this);
    }

    /// <summary>
    /// Returns the state group to the battle's pool. The `values` reference still points at it
    /// afterwards.
    /// </summary>
    public void ClearValues()
    {
      if (stateGroup == null)
        return;

      Battle.current.currentState.groups.DeallocateGroup(stateGroup);
    }

    public int GetUniqueId()
    {
      return uniqueId;
    }

    /// <summary>
    /// Caps the part not yet spawned by the source point's value, keeping already spawned units on
    /// top. For example, needCount 10, spawnedCount 4, add 20 and value 15 give min(26, 15) + 4 =
    /// 19.
    /// </summary>
    public void AddNeedCount(int count)
    {
      needCount += count;
      needCount = Mathf.Min(needCount - spawnedCount, (int)fromPoint.baseModule.value) + spawnedCount;
    }

    public bool IsAlive()
    {
      return count > 0;
    }

    public bool IsClosed()
    {
      return closed;
    }

    public PointInfo GetTarget()
    {
      // fromPoint and toPoint already account for direction, so the target is always toPoint.
      return toPoint;
    }

    public bool HasTarget(PointInfo target)
    {
      return toPoint == target;
    }

    public bool HasSource(PointInfo source)
    {
      return fromPoint == source;
    }

    public bool HasRoute(Route route, bool direction)
    {
      // Routes are compared by index, so two Route objects with the same index count as the same
      // route.
      return this.route.index == route.index && this.direction == direction;
    }

    public bool HasOwner(Player owner)
    {
      return this.owner.index == owner.index;
    }

    /// <summary>
    /// Despawns every unit object. With `withValues` true it also returns their stored values to
    /// the pool, and it sets `count` to zero either way.
    /// </summary>
    public void Clean(bool withValues = true)
    {
      module.DespawnUnits(units);
      if (withValues == true)
      {
        module.DeallocateUnitValues(values.unitValues);
      }

      count = 0;
    }

    /// <summary>
    /// Does nothing while there is no current battle or the battle is paused or stopped. Otherwise
    /// it spawns at most one row per tick and then moves all units.
    /// </summary>
    public void AdvanceTick(float deltaTime)
    {
      if (Battle.current == null)
        return;

      if (Battle.current.status == Battle.Status.Paused || Battle.current.status == Battle.Status.Stopped)
        return;

      UpdateFakeBlink(deltaTime);


      var unitSpeed = owner.GetUnitsSpeed(false);
      var distanceDelta = deltaTime * unitSpeed;

      // A group that does not ignore its owner stops spawning as soon as the source point is no
      // longer held by that owner.
      if (closed == false && ignoreOwner == false && owner != fromPoint.GetOwner())
      {
        closed = true;
      }

      if (closed == false)
      {
        if (spawnedCount < needCount)
        {
          // A new row is released only once the previous row has travelled `rowsOffset`. The
          // distance only accumulates while the group is open.
          if (lastRowDistance >= rowsOffset)
          {
            var modificators = fromPoint.modificators;

            // Rows hold at most 8 units; the last row takes only the remainder, e.g. needCount 20
            // with spawnedCount 16 spawns 4.
            int addCount = spawnedCount + 8 <= needCount ? 8 : needCount - spawnedCount;
            int allocate = fromPoint.Allocate(addCount, !isFake);

            var plagueSkillItem = fromPoint.baseModule.values.plagueSkillItem;

            // The spawned units come back as a linked chain. Each next pointer is read before
            // `Init` and `AddLast` relink the unit.
            var unit = module.SpawnUnitsWithValues(allocate);
            var arrayIndex = 0;
            while (unit != null)
            {
              var u = unit;
              unit = unit.next;
              u.Init(module, this, route, (short)arrayIndex, direction, owner);
              PointsPlague.InitUnit(plagueSkillItem, u);
              values.unitValues.AddLast(u.values);
              arrayIndex++;
              if (shortWay != null)
              {
                // A unit takes the short way when the short way's count is not positive, or when
                // its running number (spawnedCount + arrayIndex) is within that count. With count
                // 5 and spawnedCount 0, the first five units of an eight-unit row get it.
                if (shortWay.count <= 0 || (shortWay.count > 0 && spawnedCount + arrayIndex <= shortWay.count))
                {
                  u.shortWay = shortWay;
                }
              }

              units.AddLast(u);
              for (int i = 0; i < modificators.Count; i++)
              {
                if (modificators[i] is PointsModificatorBase modificator == false)
                  continue;

                modificator.OnUnitCreated(u);
              }
            }
            count += allocate;
            spawnedCount += allocate;

            // The group closes after a row that the source could not fully supply, or that had
            // fewer than eight units. It also closes once the target is reached or the owner
            // changed. For example, needCount 20 and spawnedCount 16 give a final row of 4, which
            // closes it.
            if (allocate < addCount || allocate < 8 || count == needCount || ((ignoreOwner == false && owner != fromPoint.GetOwner()) || spawnedCount >= needCount))
            {
              closed = true;
            }
            // Resetting here and then adding this tick's `distanceDelta` below measures the
            // spacing from the row just spawned.
            lastRowDistance = 0;
          }
        }
        else
        {
          // Reached when enough units were already spawned, for instance after
          // `CutUnit`/`InsertUnit` or `AddNeedCount` changes.
          closed = true;
        }

        lastRowDistance += distanceDelta;
      }

      Move(deltaTime, distanceDelta, unitSpeed);
    }

    /// <summary>
    /// Alpha swings between `minFakeAlpha` and `maxFakeAlpha` as the timer ping-pongs over one
    /// period. With the defaults and a timer of 0.7, PingPong gives 0.3, a fraction of 0.6, and an
    /// alpha of 0.48.
    /// </summary>
    private void UpdateFakeBlink(float deltaTime)
    {
      if (!isFake) return;
      fakeBlinkTimer += deltaTime;
      var currentPeriodTime = Mathf.PingPong(fakeBlinkTimer, fakeBlinkPeriod);
      fakeAlphaMultiplier = Mathf.Lerp(minFakeAlpha, maxFakeAlpha, currentPeriodTime / fakeBlinkPeriod);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "CommentTypo")]
    public void CutUnit(Unit unit)
    {
      units.Remove(unit);
      values.unitValues.Remove(unit.values);
      count -= 1;
      spawnedCount -= 1;
      needCount -= 1;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "CommentTypo")]
    public void InsertUnit(Unit unit)
    {
      units.AddLast(unit);
      values.unitValues.AddLast(unit.values);
      count += 1;
      spawnedCount += 1;
      needCount += 1;
      unit.Init(module, this, null);
    }

    /// <summary>
    /// Unlike `CutUnit`, only `count` drops, so a killed unit is not re-spawned.
    /// </summary>
    public void OnKill(Unit unit)
    {
      var value = unit.values;
      values.unitValues.Remove(value);
      units.Remove(unit);
      module.DespawnUnit(unit);
      module.DeallocateUnitValue(value);
      unit.values = null;
      count -= 1;
    }

    /// <summary>
    /// The flag makes the next `Move` pass push the new owner to every unit; `Move` then clears it.
    /// </summary>
    public void ChangeOwnerTo(Player newOwner)
    {
      changeOwner = true;
      owner = newOwner;
    }

    /// <summary>
    /// The next unit is saved before moving each unit, because an arriving unit is removed from the
    /// list in the same pass.
    /// </summary>
    private void Move(float deltaTime, float distanceDelta, float unitSpeed)
    {
      minTimeToTarget = float.PositiveInfinity;
      var unit = units.first;
      while (unit != null)
      {
        var u = unit;
        unit = unit.next;
        if (changeOwner)
        {
          u.ChangeOwnerTo(owner);
        }

        bool reachedEnd = u.Move(deltaTime, distanceDelta, unitSpeed);
        if (reachedEnd == true)
        {
          if (isFake == false)
          {
            var m = u.magnetInfo;
            // A unit with magnet info is delivered to the magnet's target instead of the route's
            // end point.
            var point = m == null ? u.route.GetTo(u.direction) : m.target;
            // Fake groups despawn arrivals without entering any point. The last flag is true when
            // this arrival leaves no units in the group.
            point.Inside(u, 1, firstInside, count - 1 <= 0);
          }

          units.Remove(u);
          count -= 1;

          values.unitValues.Remove(u.values);
          module.DeallocateUnitValue(u.values);
          module.DespawnUnit(u);
          u.values = null;
          // Only the group's first arriving unit is passed `firstInside` as true.
          firstInside = false;
        }
      }

      changeOwner = false;
    }

    public Unit GetUnitById(int id)
    {
      // -1 is treated as "no unit" and skips the search.
      if (id == -1)
        return null;

      return units.FirstOrDefault(x => x.uniqueId == id);
    }

    /// <summary>
    /// Rebuilds unit objects from the stored values list, for example after `CopyFrom` has restored
    /// the state.
    /// </summary>
    public void RestoreUnits()
    {
      var readValues = values.unitValues.first;
      while (readValues != null)
      {
        var newUnit = module.SpawnUnit();
        newUnit.Init(module, this, readValues);
        units.AddLast(newUnit);
        readValues = readValues.next;
      }
    }

    /// <summary>
    /// Despawns the unit objects but leaves their values in `values.unitValues`, so `RestoreUnits`
    /// can recreate them later.
    /// </summary>
    public void RemoveUnits()
    {
      var readValues = units.first;
      while (readValues != null)
      {
        var unit = readValues;
        readValues = readValues.next;
        units.Remove(unit);
        module.DespawnUnit(unit);
        unit.values = null;
      }
    }

    public void OnRemove()
    {
      StopShortWay();
    }

    /// <summary>
    /// The short way is stopped only when no unit in the group still holds it.
    /// </summary>
    public void OnShortWayUsed()
    {
      if (shortWay == null)
        return;

      var units = this.units.first;
      while (units != null)
      {
        if (units.shortWay != null)
          return;

        units = units.next;
      }
      StopShortWay();
    }

    /// <summary>
    /// The matching modificator is looked up before `shortWay` is cleared, because the lookup
    /// compares against it.
    /// </summary>
    private void StopShortWay()
    {
      var modificator = fromPoint.GetFirstOrDefaultModificator<PointsShortWay.Modificator>(x => x.infoBase == shortWay);
      shortWay = null;
      if (modificator == null)
        return;
      modificator.Stop();
    }

    public UnitGroup()
    {
      ME.WeakReferenceInfo.Register(this);
    }

    /// <summary>
    /// Holds the group's whole state so that a battle-state group can own it and copy it.
    /// </summary>
    public class Values : ValuesBase
    {
      public int uniqueId;
      public bool direction;
      public Route route;

      public int needCount;
      public bool isExpandable;
      public int count;
      public int spawnedCount;
      public float lastRowDistance;
      public bool closed;
      public Player owner;
      public bool ignoreOwner;

      public bool isFake;
      public float fakeAlphaMultiplier = 1;
      public float minFakeAlpha = 0.3f;
      public float maxFakeAlpha = 0.6f;
      public float fakeBlinkPeriod = 0.5f;
      public float fakeBlinkTimer;

      public bool isMyEnemy;

      public IntrusiveList<Unit.Values> unitValues = new IntrusiveList<Unit.Values>();
      /// <summary>
      /// The default of -1 is kept until a copy or other code assigns a value.
      /// </summary>
      public int sabotage = -1;
      public bool firstInside = true;
      public float minDistanceToTarget = float.PositiveInfinity;
      public float minTimeToTarget = float.PositiveInfinity;
      public float maxTimeToTarget;
      public float groupSpeedCoefficient = 1;
      public bool hasAnyUnitWithshowTargetFlag;

      public PointsShortWay shortWay;
      public bool isSkeleton;
      public float rowsOffset;

      /// <summary>
      /// Scalar fields and references are copied directly. The unit values list is rebuilt entry by
      /// entry, so the two groups do not share list nodes.
      /// </summary>
      public void CopyFrom(UnitGroup.Values values)
      {
        uniqueId = values.uniqueId;
        direction = values.direction;
        needCount = values.needCount;
        count = values.count;
        spawnedCount = values.spawnedCount;
        lastRowDistance = values.lastRowDistance;
        closed = values.closed;
        owner = values.owner;
        ignoreOwner = values.ignoreOwner;
        isFake = values.isFake;
        fakeAlphaMultiplier = values.fakeAlphaMultiplier;
        minFakeAlpha = values.minFakeAlpha;
        maxFakeAlpha = values.maxFakeAlpha;
        fakeBlinkPeriod = values.fakeBlinkPeriod;
        fakeBlinkTimer = values.fakeBlinkTimer;
        route = values.route;
        sabotage = values.sabotage;
        firstInside = values.firstInside;
        isMyEnemy = values.isMyEnemy;
        minTimeToTarget = values.minTimeToTarget;
        maxTimeToTarget = values.maxTimeToTarget;
        groupSpeedCoefficient = values.groupSpeedCoefficient;
        hasAnyUnitWithshowTargetFlag = values.hasAnyUnitWithshowTargetFlag;
        shortWay = values.shortWay;
        isSkeleton = values.isSkeleton;
        rowsOffset = values.rowsOffset;
        isExpandable = values.isExpandable;

        CopyUnitValues(values);
      }

      /// <summary>
      /// Returns this group's current unit values to the battle pool first. It then allocates and
      /// fills one new entry per source entry, in the same order.
      /// </summary>
      private void CopyUnitValues(UnitGroup.Values values)
      {
        Battle.current.units.DeallocateUnitValues(unitValues);

        var readValues = values.unitValues.first;
        while (readValues != null)
        {
          var newValues = Battle.current.units.AllocateUnitValues(1);
          newValues.CopyFrom(readValues);
          unitValues.AddLast(newValues);
          readValues = readValues.next;
        }
      }
    }
  }
}

/*
 * Drives a computer-controlled player that, once per second of accumulated tick time, picks one
 * point to send units to and otherwise spends that evaluation upgrading its own buildings.
 * LookForTarget builds parallel lists of candidate targets and their unit costs, together with the
 * owned points able to pay. TryToApply then has Go dispatch a share of those points' units. When
 * nothing is dispatched, TryToUpgrade runs over every owned point and records in
 * needUnitsToUpgrade the cost of upgrades it could not afford, which a later LookForTarget turns
 * into reinforcement targets. Recently attacked targets sit in activeTargets for five seconds and
 * are skipped meanwhile.
 */
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Gameplay;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.AI.Impl {
    [Serializable]
    public class Ashley : AIBase {
        /// <summary>
        /// Seconds accumulated since the last evaluation; reset to zero each time it reaches
        /// checkTime.
        /// </summary>
        float timer;

        [NonSerialized()]
        [HideInInspector]
        private Dictionary<PointInfo, List<PointInfo>> delegated = new Dictionary<PointInfo, List<PointInfo>>();
        [NonSerialized()]
        [HideInInspector]
        private List<PointInfo> used = new List<PointInfo>();

        float checkTime = 1f;
        int minCountRequired = 0;

        /// <summary>
        /// Owned points mapped to a unit count: the cost of an upgrade they could not afford, plus
        /// any surplus from units heading to them. It is emptied only when an evaluation dispatches
        /// nothing.
        /// </summary>
        [NonSerialized()]
        [HideInInspector]
        private Dictionary<PointInfo, int> needUnitsToUpgrade = new Dictionary<PointInfo, int>();
        /// <summary>
        /// LookForTarget skips these, so the same point is not chosen again within five seconds of
        /// receiving units.
        /// </summary>
        [NonSerialized()]
        [HideInInspector]
        private List<PointInfo> activeTargets = new List<PointInfo>();
        /// <summary>
        /// targets and counts are parallel: each target is added together with its cost, so
        /// counts[i] is the cost of targets[i].
        /// </summary>
        [NonSerialized()]
        [HideInInspector]
        private List<PointInfo> targets = new List<PointInfo>();
        /// <summary>
        /// Owned points that can afford at least one candidate target; TryToApply draws units from
        /// these.
        /// </summary>
        [NonSerialized()]
        [HideInInspector]
        private List<PointInfo> delegateTargets = new List<PointInfo>();
        [NonSerialized()]
        [HideInInspector]
        private List<int> counts = new List<int>();

        public Ashley(Module module, Battle battle, Player player) : base(module, battle, player, Algorithm.JS) {
            this.checkTime = 1f;
        }

        /// <summary>
        /// Clears the timer and the per-evaluation lists; needUnitsToUpgrade and counts are kept,
        /// and counts is rebuilt at the start of each LookForTarget.
        /// </summary>
        public override void Reset() {
            this.timer = 0f;
            this.delegated.Clear();
            this.used.Clear();
            this.targets.Clear();
            this.delegateTargets.Clear();
            this.activeTargets.Clear();
        }

        /// <summary>
        /// Returns true only on ticks where an evaluation ran; false when there is no player, the
        /// base tick declines, or the timer has not yet reached checkTime.
        /// </summary>
        public override bool AdvanceTick(float deltaTime) {
            if (this.player == null) {
                return false;
            }

            var result = base.AdvanceTick(deltaTime);
            if (!result) {
                return false;
            }
            this.timer += deltaTime;
            // E.g. with 0.4 s ticks the timer reads 0.4, 0.8, 1.2, so the third tick evaluates and
            // the timer restarts at zero, dropping the extra 0.2 s.
            if (this.timer >= this.checkTime) {
                this.timer = 0f;
                this.delegated.Clear();
                PointInfo target = null;
                target = this.LookForTarget(out minCountRequired);
                var applied = this.TryToApply(this.delegateTargets, target, minCountRequired);
                // The map is rebuilt from scratch by the TryToUpgrade calls below.
                if (!applied) {
                    this.needUnitsToUpgrade.Clear();
                    for (int i = 0; i < this.pointsCount; i++) {
                        PointInfo point = this.points[i];
                        if (point.GetOwner() == this.player) {
                            TryToUpgrade(point);
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries sending 25%, 50% and then 75% of each source's units, using the first share whose
        /// summed unit count reaches minValue. E.g. sources holding 10 and 20 with minValue 8: at
        /// 0.25 the sum is 2+5=7, at 0.5 it is 5+10=15, so Go runs with 0.5.
        /// </summary>
        private bool TryToApply(List<PointInfo> sources, PointInfo target, int minValue) {
            if (target == null) {
                return false;
            }
            int count = 0;
            float armyCount = 0.25f;

            foreach (var source in sources) {
                count += GetUnitsPercent(source.GetValue(), armyCount);
            }

            if (count >= minValue) {
                return Go(sources, target, armyCount);
            }

            count = 0;
            armyCount = 0.5f;
            foreach (var source in sources) {
                count += GetUnitsPercent(source.GetValue(), armyCount);
            }
            if (count >= minValue) {
                return Go(sources, target, armyCount);
            }

            count = 0;
            armyCount = 0.75f;
            foreach (var source in sources) {
                count += GetUnitsPercent(source.GetValue(), armyCount);
            }
            if (count >= minValue) {
                return Go(sources, target, armyCount);
            }

            // The same condition already failed just above, so this returns false.
            return count >= minValue && Go(sources, target, armyCount);
        }

        /// <summary>
        /// Floors value times the share, but raises a zero result to 1 when value is positive: 3 at
        /// 0.25 gives floor(0.75)=0, raised to 1; a value of 0 stays 0.
        /// </summary>
        public int GetUnitsPercent(float value, float armyCount) {
            var unitsCount = Mathf.FloorToInt(value * armyCount);
            if (unitsCount == 0 && value > 0) {
                unitsCount = 1;
            }
            return unitsCount;
        }

        /// <summary>
        /// Only sources whose share is at least 3 units send anything. Only if at least one group
        /// left is the target marked active, and a coroutine on the module root unmarks it after 5
        /// seconds.
        /// </summary>
        private bool Go(List<PointInfo> sources, PointInfo target, float armyCount) {
            bool applied = false;
            foreach (var source in sources) {
                if (source == target) {
                    continue;
                }
                var units = GetUnitsPercent(source.GetValue(), armyCount);
                if (units < 3) {
                    continue;
                }
                source.Go(target, armyCount);
                applied = true;
            }
            if (!applied) {
                return false;
            }
            this.activeTargets.Add(target);
            this.module.GetRoot().StartCoroutine(this.RemoveTarget(target, 5));
            return true;
        }

        /// <summary>
        /// WaitForSeconds counts scaled game time.
        /// </summary>
        System.Collections.IEnumerator RemoveTarget(PointInfo target, float timeout) {
            yield return new WaitForSeconds(timeout);
            this.activeTargets.Remove(target);
        }

        /// <summary>
        /// When the chosen upgrade cannot be afforded, the cost of the intended building is stored
        /// in needUnitsToUpgrade so LookForTarget can route units there. Nothing happens while
        /// HasNotClosedGroupFrom reports true for the point.
        /// </summary>
        private void TryToUpgrade(PointInfo source) {
            if (source == null) {
                return;
            }
            if (this.HasNotClosedGroupFrom(source)) {
                return;
            }
            var type = source.baseModule.type;
            if (type == PointInfo.Type.House) {
                // diff is 15% of the unit cap, truncated: with a cap of 100 a house converts to a
                // smithy once the player holds 85 or more units, owns no smithy and owns more than
                // one house.
                var diff = (int)(this.player.GetUnitsMaxCount() * 0.15f);
                var houses = GetPointsCount(v => v.baseModule.type == PointInfo.Type.House && v.GetOwner() == this.player);
                if (this.player.GetUnitsCount() >= this.player.GetUnitsMaxCount() - diff && !IsAnyPoint(v => v.baseModule.type == PointInfo.Type.Smithy && v.GetOwner() == this.player) && houses > 1) {
                    if (source.baseModule.CanUpgradeTo(this.GetBuildingInfo(PointInfo.Type.Smithy, 1))) {
                        source.baseModule.UpgradeTo(this.GetBuildingInfo(PointInfo.Type.Smithy, 1), this.player, useRPC: true);
                    } else {
                        // The affordability check uses smithy level 1, while the stored cost is
                        // for a smithy at this house's level plus one.
                        if (!this.needUnitsToUpgrade.ContainsKey(source)) {
                            var info = this.GetBuildingInfo(PointInfo.Type.Smithy, source.baseModule.buildingInfo.parameters.level + 1);
                            if (info != null) {
                                this.needUnitsToUpgrade.Add(source, info.GetBuildingCost());
                            }
                        }
                    }
                    // A house meeting the smithy condition never falls through to the ordinary
                    // level-up below, even when the conversion was unaffordable.
                    return;
                }
            }

            // With more than one owned smithy, each extra smithy is turned back into a level 1
            // house.
            if (type == PointInfo.Type.Smithy && this.GetPointsCount(v => v.baseModule.type == PointInfo.Type.Smithy && v.GetOwner() == this.player) > 1) {
                if (source.baseModule.CanUpgradeTo(this.GetBuildingInfo(PointInfo.Type.House, 1))) {
                    source.baseModule.UpgradeTo(this.GetBuildingInfo(PointInfo.Type.House, 1), this.player, useRPC: true);
                } else {
                    var info = this.GetBuildingInfo(PointInfo.Type.House, 1);
                    if (info != null) {
                        this.needUnitsToUpgrade.Add(source, info.GetBuildingCost());
                    }
                }
                return;
            }

            // Towers at level 1 or above become level 1 houses rather than being levelled further.
            if (type == PointInfo.Type.Tower && source.baseModule.level >= 1) {
                if (source.baseModule.CanUpgradeTo(GetBuildingInfo(PointInfo.Type.House, 1))) {
                    source.baseModule.UpgradeTo(GetBuildingInfo(PointInfo.Type.House, 1), player, useRPC: true);
                } else {
                    var info = this.GetBuildingInfo(PointInfo.Type.House, 1);
                    if (info != null) {
                        this.needUnitsToUpgrade.Add(source, info.GetBuildingCost());
                    }
                }
                return;
            }

            // Otherwise the building levels up within its own type; when GetBuildingInfo returns
            // null, nothing is recorded.
            if (source.baseModule.CanUpgradeTo(this.GetBuildingInfo(source.baseModule.type, source.baseModule.level + 1))) {
                source.baseModule.UpgradeTo(this.GetBuildingInfo(source.baseModule.type, source.baseModule.level + 1), this.player, useRPC: true);
            }
            else {
                var info = this.GetBuildingInfo(source.baseModule.type, source.baseModule.level + 1);
                if (info != null) {
                    this.needUnitsToUpgrade.Add(source, info.GetBuildingCost());
                }
            }
        }

        /// <summary>
        /// Returns the cheapest target not owned by this player among those some owned point can
        /// afford, with its cost in minCountRequired; if there is none, falls back to the owned
        /// point with the smallest reinforcement need.
        /// </summary>
        private PointInfo LookForTarget(out int minCountRequired) {
            minCountRequired = 0;
            this.counts.Clear();
            this.targets.Clear();
            this.delegateTargets.Clear();
            int i = 0;
            for (int index = 0; index < this.pointsCount; index++) {
                var point = this.points[index];
                if (point.GetOwner() == this.player) {
                    PointInfo source = null;
                    var delegatedCount = GetTargetCount(point, out source);
                    // When units already bound for this point exceed what GetNeedCount asks from
                    // their source, the surplus is added to the point's entry.
                    if (delegatedCount > 0) {
                        var needCount = GetNeedCount(source, point);
                        if (delegatedCount >= needCount) {
                            var d = delegatedCount - needCount;
                            if (this.needUnitsToUpgrade.ContainsKey(point)) {
                                this.needUnitsToUpgrade[point] += d;
                            }
                            else {
                                needUnitsToUpgrade.Add(point, d);
                            }
                        }
                    }

                    float value = 0;
                    i = 0;
                    while (i < this.pointsCount) {
                        var target = this.points[i];
                        // A non-allied, inactive target is kept when its cost is below the owned
                        // point's current value, as value stays 0 here.
                        if (!this.InAlliance(target.GetOwner(), point.GetOwner()) && !this.activeTargets.Contains(target)) {
                            var _count = this.GetNeedCount(point, target);
                            if (_count < value + point.GetValue()) {
                                // A target affordable from several owned points keeps the cost
                                // computed from the first of them in index order.
                                if (!this.targets.Contains(target)) {
                                    this.targets.Add(target);
                                    this.counts.Add(_count);
                                }
                                if (!this.delegateTargets.Contains(point)) {
                                    this.delegateTargets.Add(point);
                                }
                            }
                        }
                        i++;
                    }
                }
            }
            foreach (var pair in this.needUnitsToUpgrade) {
                // Only owned points needing more than 10 and fewer than 300 units become
                // reinforcement targets.
                if (!this.targets.Contains(pair.Key) && pair.Value < 300 && pair.Value > 10) {
                    this.targets.Add(pair.Key);
                    this.counts.Add(pair.Value);
                }
            }
            PointInfo enemy = null;
            PointInfo my = null;
            // Doubling does not change which owned point wins, since only owned entries update
            // minValue; it only doubles the requirement returned, e.g. a need of 20 becomes 40.
            int enemyMulti = 2;
            var myMinvalue = 0;
            var minValue = int.MaxValue;
            i = 0;
            foreach (var point in this.targets) {
                var value = this.counts[i] * enemyMulti;
                if (value < minValue) {
                    if (point.GetOwner() == this.player) {
                        minValue = value;
                        myMinvalue = value;
                        my = point;
                    }
                }
                i++;
            }

            minValue = int.MaxValue;
            i = 0;
            // Entries whose owner is not this player compete on raw cost; ties keep the earlier
            // entry because the comparison is strict.
            foreach (var point in this.targets) {
                var value = this.counts[i];
                if (value < minValue) {
                    if (point.GetOwner() != this.player) {
                        minValue = value;
                        minCountRequired = value;
                        enemy = point;
                    }
                }
                i++;
            }
            // Stays null when no candidates exist at all, which makes TryToApply return false.
            if (enemy == null) {
                enemy = my;
                minCountRequired = myMinvalue;
            }
            return enemy;
        }
    }
}

/*
 * Keeps a per-point snapshot of unit movement and free garrisons for one AI player, rebuilt on
 * each call to Update. Update first clears every PointState. It then walks the global list of unit
 * groups to total the units heading to each point, split by player, by team, and by whether the
 * sender is allied with the point's owner. Next it works out how many units each point can still
 * spend, and finally counts the points this player owns. Reservations made through
 * AdjustReservedUnits survive across updates, while PointState contents do not. Arrays are indexed
 * both by PointInfo.index and by position in the battle's point list, so the two must agree.
 */
namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6 {
    using System;
    using BRINOLIO.Gameplay.Modules.Gameplay;
    using BRINOLIO.Gameplay.Modules.Units;

    public class AI6MapState {
        private readonly Player player;
        private readonly PointState[] pointStates;
        private int ownPointsCount;
        /// <summary>
        /// Units per point held back by callers and subtracted from the available count. Update
        /// never clears these, so each reservation has to be undone by a matching negative
        /// adjustment.
        /// </summary>
        private readonly int[] reservedUnits;
        
        /// <summary>
        /// All arrays are sized from the point count at construction, so the battle's point list
        /// must not grow afterwards.
        /// </summary>
        public AI6MapState(Player player) {
             this.player = player;
            var pointsCount = Battle.current.gameplay.points.Count;
            pointStates = new PointState[pointsCount];
            for (var i = 0; i < pointStates.Length; i++) {
                pointStates[i] = new PointState();
                ME.WeakReferenceInfo.Register(pointStates[i]);
            }
            ownPointsCount = 0;
            reservedUnits = new int[pointStates.Length];
        }

        /// <summary>
        /// Pass a negative delta to release a reservation; nothing clamps the stored total.
        /// </summary>
        public void AdjustReservedUnits(PointInfo point, int deltaReserved) {
            reservedUnits[point.index] += deltaReserved;
        }
        
        public int count => pointStates.Length;

        public PointState this[int index] => pointStates[index];

        public PointState GetPointState(PointInfo point) {
            return pointStates[point.index];
        }

        public int GetOwnPointsCount() {
            return ownPointsCount;
        }

        /// <summary>
        /// Reset must run first because the group pass adds to counters with += and takes Min/Max
        /// of the arrival times. UpdatePointData also overwrites point, availableUnits and the two
        /// static values on every state.
        /// </summary>
        public void Update() {
            for (var i = 0; i < pointStates.Length; i++) {
                pointStates[i].Reset();
            }
            UpdateAttackersDefenders();
            UpdatePointData();
            UpdatePointsCounts();
        }

        private void UpdateAttackersDefenders() {
            var groups = Battle.current.units.groups;
            for (var group = groups.first; group != null; group = group.next) {
                // An open group counts the units it still plans to send (needCount), and a closed
                // one counts the units it actually has.
                var unitsCount = !group.closed ? group.needCount : group.count;
                var pointState = pointStates[group.toPoint.index];
                pointState.totalUnitsOnTheWay += unitsCount;
                pointState.playerUnitsOnTheWay[group.owner.index] += unitsCount;
                pointState.teamUnitsOnTheWay[(byte)group.owner.team] += unitsCount;
                var pointOwner = group.toPoint.GetOwner();
                // Groups allied with the target's owner count as reinforcements weighted by the
                // target's defense coefficient. All other groups count as attackers weighted by
                // the sender's damage coefficient.
                if (Battle.current.players.InAlliance(group.owner, pointOwner)) {
                    pointState.defenderUnitsOnTheWay += unitsCount;
                    pointState.defenseValueOnTheWay += unitsCount * group.toPoint.baseModule.GetFullDefenseCoefficient();
                    pointState.minTimeToIncomeDefense = UnityEngine.Mathf.Min(pointState.minTimeToIncomeDefense, group.minTimeToTarget);
                    pointState.lastTimeToIncomeDefense = UnityEngine.Mathf.Max(pointState.lastTimeToIncomeDefense, group.maxTimeToTarget);
                } else {
                    pointState.attackerUnitsOnTheWay += unitsCount;
                    pointState.attackValueOnTheWay += unitsCount * group.owner.GetDamageCoefficient();
                    pointState.minTimeToIncomeAttack = UnityEngine.Mathf.Min(pointState.minTimeToIncomeAttack, group.minTimeToTarget);
                    pointState.lastTimeToIncomeAttack = UnityEngine.Mathf.Max(pointState.lastTimeToIncomeAttack, group.maxTimeToTarget);
                    // Only the first group in list order whose owner is not allied with this AI
                    // player is recorded. Attacks that this player or its allies send against a
                    // point never set it.
                    if (pointState.firstEnemyAttacker == null && !Battle.current.players.InAlliance(group.owner, this.player)) {
                        pointState.firstEnemyAttacker = group.owner;
                    }
                }
            }
        }

        private void UpdatePointData() {
            for (var i = 0; i < pointStates.Length; i++) {
                var point = Battle.current.gameplay.points[i];
                var pointState = pointStates[i];
                pointState.point = point;
                pointState.availableUnits = GetAvailableUnitsInPoint(point);
                pointState.defenseValue = pointState.availableUnits * point.baseModule.GetFullDefenseCoefficient();
                pointState.attackValue = pointState.availableUnits * point.GetOwner().GetDamageCoefficient();
            }
        }

        /// <summary>
        /// Starts from the point's current value and subtracts, for each open group leaving this
        /// point, the units not yet spawned, capped at what remains. Reservations are then
        /// subtracted and the result is clamped at zero. Example: value 30, one own open group with
        /// need 20 and spawned 5, gives pending 15 and leaves 15; reserved 4 leaves 11.
        /// </summary>
        private float GetAvailableUnitsInPoint(PointInfo point) {
            float units = point.GetValue();
            for (var group = Battle.current.units.groups.first; group != null; group = group.next) {
                if (group.fromPoint == point && !group.closed) {
                    var pendingUnits = UnityEngine.Mathf.Min(group.needCount - group.spawnedCount, units);
                    // For groups owned by other players, only the units that can spawn before this
                    // player could reach an enemy point count as leaving. Example: distance 600 at
                    // speed 60 takes 10; with a row time of 3, floor(3.33) = 3 rows, so the
                    // pending count is capped at 24.
                    if (group.owner != player) {
                        var minDistanceToEnemyPoints = AI6Shared.GetMinDistanceToEnemyPointsFromOwnPoints(player);
                        var unitsRowSpawnTime = AI6Shared.GetUnitsRowSpawnTime(group.owner);
                        var timeToEnemyPoints = minDistanceToEnemyPoints / player.unitsSpeed;
                        var maxPendingUnitsBasedOnTime = 8f * UnityEngine.Mathf.Floor(timeToEnemyPoints / unitsRowSpawnTime);
                        pendingUnits = UnityEngine.Mathf.Min(pendingUnits, maxPendingUnitsBasedOnTime);
                    }
                    units -= pendingUnits;
                }
            }
            var reservedCount = this.reservedUnits[point.index];
            units -= reservedCount;
            return UnityEngine.Mathf.Max(units, 0f);
        }

        private void UpdatePointsCounts() {
            ownPointsCount = 0;
            for (var i = 0; i < pointStates.Length; i++) {
                var point = Battle.current.gameplay.points[i];
                var owner = point.GetOwner();
                if (owner == player) {
                    ownPointsCount++;
                }
            }
        }

        /// <summary>
        /// Mutable per-point totals that are rebuilt on each Update. Callers reading them see the
        /// values from the last Update.
        /// </summary>
        public class PointState {
            public PointInfo point;
            public int totalUnitsOnTheWay;
            /// <summary>
            /// Indexed by Player.index and by the team cast to byte. The team array has one extra
            /// slot, so team values up to teams.Length fit.
            /// </summary>
            public int[] playerUnitsOnTheWay = new int[Battle.current.players.allPlayers.Length];
            public int[] teamUnitsOnTheWay = new int[Battle.current.players.teams.Length + 1];
            public int attackerUnitsOnTheWay;
            public int defenderUnitsOnTheWay;
            public float availableUnits;
            public Player firstEnemyAttacker;
            public float attackValueOnTheWay;
            public float defenseValueOnTheWay;
            public float attackValue;
            public float defenseValue;
            public float minTimeToIncomeAttack;
            public float minTimeToIncomeDefense;
            public float lastTimeToIncomeAttack;
            public float lastTimeToIncomeDefense;

            public float protectionValue => this.defenseValue + this.defenseValueOnTheWay;
            /// <summary>
            /// Incoming attack value set against local plus incoming defense. Example: defense 10
            /// plus 5 on the way minus 12 incoming attack gives 3; the result goes negative once
            /// the attack outweighs the protection.
            /// </summary>
            public float fullDefense => this.protectionValue - this.attackValueOnTheWay;

            public void Reset() {
                this.point = null;
                this.totalUnitsOnTheWay = 0;
                Array.Clear(this.playerUnitsOnTheWay, 0, this.playerUnitsOnTheWay.Length);
                Array.Clear(this.teamUnitsOnTheWay, 0, this.teamUnitsOnTheWay.Length);
                this.attackerUnitsOnTheWay = 0;
                this.defenderUnitsOnTheWay = 0;
                this.firstEnemyAttacker = null;
                this.availableUnits = 0;
                this.attackValueOnTheWay = 0;
                this.defenseValueOnTheWay = 0;
                this.attackValue = 0;
                this.defenseValue = 0;
                // Starting the minimums at +Infinity lets the first Min take the group's time
                // directly. A value that is still Infinity means no such group is under way.
                this.minTimeToIncomeAttack = float.PositiveInfinity;
                this.minTimeToIncomeDefense = float.PositiveInfinity;
                this.lastTimeToIncomeAttack = 0;
                this.lastTimeToIncomeDefense = 0;
            }
        }
    }
}

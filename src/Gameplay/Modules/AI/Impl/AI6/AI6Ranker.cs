/*
 * Scores the actions one AI player can take at map points (defend, upgrade, relocate, attack) and
 * turns each into a Rank carrying a score and a unit need. Update reads the per-point figures that
 * AI6MapState last computed, clears both result lists and the rank pool, and then ranks every
 * point depending on whether its owner is allied. Defense, upgrade and attack ranks go into one
 * list sorted highest score first, and relocation ranks into another sorted lowest first. Rank
 * objects come from a fixed pool that is reset on each Update, so the returned lists and their
 * entries are overwritten by the next call. Each score and need is also copied into a per-point
 * debug entry.
 */
using System;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Units;

namespace BRINOLIO.Gameplay.Modules.AI.Impl.AI6 {
    using System.Collections.Generic;
    using Mathf = UnityEngine.Mathf;

    public class AI6Ranker {
        /// <summary>
        /// Battle time over which attack scores against non-neutral points ramp up, in
        /// FixRankByAggression.
        /// </summary>
        private const float aggressionTime = 5;
        /// <summary>
        /// Fixed margin added to the unit need computed in GetDefenseRank.
        /// </summary>
        private const float extraUnitsToDefend = 5;
        /// <summary>
        /// Divisor that scales a point's average distance into the weight used in GetAttackRank.
        /// </summary>
        private const float maxDistance = 2399.9998f;
        
        private readonly AI6ComplexityInfo difficulty;
        private readonly AI6MapState mapState;
        protected readonly RankPool rankPool;
        private readonly List<Rank> attackRanks;
        private readonly List<Rank> defenseRanks;
        private readonly RankComparer attackRankComparer;
        private readonly RankComparer defenseRankComparer;
        private readonly AI6PointDebugInfo[] pointDebugInfos;
        /// <summary>
        /// Set at the start of Update and read by FixRankByAggression, CanAttackPoint and
        /// GetPointRank, so those helpers use the time of the last Update.
        /// </summary>
        private float battleTime;
        
        public AI6Ranker(AI6ComplexityInfo difficulty, AI6MapState mapState) {
            this.difficulty = difficulty;
            this.mapState = mapState;
            var pointsCount = Battle.current.gameplay.points.Count;
            // Each point allocates at most three entries per Update. An allied point can take one
            // for the attack rank reused as its defense rank, one upgrade and one relocation;
            // other points take only one attack entry.
            rankPool = new RankPool(pointsCount * 3);
            attackRanks = new List<Rank>(pointsCount);
            defenseRanks = new List<Rank>(pointsCount);
            // Attack-side ranks sort highest first and relocation ranks lowest first.
            attackRankComparer = new RankComparer(lowestFirst: false);
            defenseRankComparer = new RankComparer(lowestFirst: true);
            pointDebugInfos = new AI6PointDebugInfo[Battle.current.gameplay.points.Count];
            battleTime = 0;
        }
        
        public List<Rank> GetAttackRanks() {
            return attackRanks;
        }

        public List<Rank> GetDefenseRanks() {
            return defenseRanks;
        }

        public AI6PointDebugInfo GetPointDebugInfo(int pointIndex) {
            return pointDebugInfos[pointIndex];
        }

        /// <summary>
        /// The elapsed argument is not read; battle time comes from Battle.current instead.
        /// </summary>
        public virtual void Update(float elapsed, Player player) {
            battleTime = Battle.current.GetBattleTime();
            attackRanks.Clear();
            defenseRanks.Clear();
            rankPool.ReleaseAll();
            // Upgrades are blocked while another upgrade of this player is in progress, but only
            // when the difficulty limits upgrades to one. They are also blocked until
            // upgradeTimeout has passed.
            var upgradeAllowed = !difficulty.shared.limitOneUpgrade || !AI6Shared.IsAnyUpgradeInProgress(player);
            upgradeAllowed = upgradeAllowed && battleTime >= difficulty.upgradeTimeout;
            var pointsList = Battle.current.gameplay.points;
            for (var i = 0; i < pointsList.Count; i++) {
                var point = pointsList[i];
                var owner = point.GetOwner();
                ref var debugInfo = ref pointDebugInfos[i];
                // Debug fields are cleared every pass so a point that gets no rank this time does
                // not keep last update's values.
                debugInfo.defenseRank = null;
                debugInfo.defenseNeed = null;
                debugInfo.upgradeRank = null;
                debugInfo.upgradeNeed = null;
                debugInfo.relocationRank = null;
                debugInfo.relocationNeed = null;
                debugInfo.attackRank = null;
                debugInfo.attackNeed = null;
                if (Battle.current.players.InAlliance(owner, player)) {
                    // defense rank
                    var defenseRank = GetDefenseRank(player, point);
                    if (defenseRank != null) {
                        // Defense and upgrade ranks join the attack list, so they compete by score
                        // with attacks on other points.
                        attackRanks.Add(defenseRank);
                        pointDebugInfos[i].defenseRank = defenseRank.rank;
                        pointDebugInfos[i].defenseNeed = defenseRank.need;
                    }
                    // upgrade rank
                    if (upgradeAllowed && owner == player) {
                        var upgradeRank = GetUpgradeRank(player, point);
                        if (upgradeRank != null) {
                            attackRanks.Add(upgradeRank);
                            pointDebugInfos[i].upgradeRank = upgradeRank.rank;
                            pointDebugInfos[i].upgradeNeed = upgradeRank.need;
                        }
                    }
                    // relocation rank
                    var relocationRank = GetRelocationRank(player, point);
                    if (relocationRank != null) {
                        defenseRanks.Add(relocationRank);
                        pointDebugInfos[i].relocationRank = relocationRank.rank;
                        pointDebugInfos[i].relocationNeed = relocationRank.need;
                    }
                } else {
                    // Points still under their per-point attack timeout get no rank and no debug
                    // values this update.
                    var canAttack = CanAttackPoint(point);
                    if (!canAttack) {
                        continue;
                    }
                    // attack rank
                    var attackRank = GetAttackRank(player, point);
                    if (attackRank != null) {
                        // Only attacks on non-neutral owners are damped early in the battle.
                        if (!point.GetOwner().info.isNeutral) {
                            FixRankByAggression(attackRank);
                        }
                        attackRanks.Add(attackRank);
                        pointDebugInfos[i].attackRank = attackRank.rank;
                        pointDebugInfos[i].attackNeed = attackRank.need;
                    }
                }
            }
            attackRanks.Sort(attackRankComparer);
            defenseRanks.Sort(defenseRankComparer);
        }

        /// <summary>
        /// Scales the score by min(aggressionTime, battleTime)/aggressionTime, which lowers its
        /// standing early in the battle whatever its sign. Example: at battle time 2 the multiplier
        /// is 0.4, so 10 becomes 4 and -10 becomes -25.
        /// </summary>
        private void FixRankByAggression(Rank rank) {
            var multiplier = Mathf.Min(aggressionTime, battleTime) / aggressionTime;
            if (rank.rank >= 0f) {
                rank.rank = rank.rank * multiplier;
            } else {
                rank.rank = rank.rank / multiplier;   
            }
        }

        /// <summary>
        /// Returns a rank only if an enemy is heading for this allied point, the player can react
        /// in time, and that enemy could attack the point at all.
        /// </summary>
        protected Rank GetDefenseRank(Player player, PointInfo point) {
            var pointState = mapState.GetPointState(point);
            var attacker = pointState.firstEnemyAttacker;
            if (attacker == null) {
                return null;
            }
            var canDefend = CanDefendPoint(player, point, attacker);
            if (!canDefend) {
                return null;
            }
            // if can not attack from current point - no need to defend it
            var relatedAttackRank = GetAttackRank(attacker, point);
            if (relatedAttackRank == null) {
                return null;
            }
            var attackersCount = pointState.playerUnitsOnTheWay[attacker.index];
            var defendersCount = pointState.defenderUnitsOnTheWay;
            var attackValueForAttackerIndex = attacker.GetDamageCoefficient();
            var defenseValueForPointIndex = point.baseModule.GetFullDefenseCoefficient();
            var movingDefenders = pointState.availableUnits;
            // Enemy damage minus the defense of free local units and incoming allies, plus a
            // margin. Example: 20 attackers at damage 1, 5 available plus 8 defenders at defense
            // 1, gives 20 - 13 + 5 = 12.
            var need = Mathf.CeilToInt(attackersCount * attackValueForAttackerIndex - (movingDefenders + defendersCount) * defenseValueForPointIndex + extraUnitsToDefend);
            // Reallocate rewrites the entry that GetAttackRank just took, so no extra pool slot is
            // used. The defense rank keeps the attacker's attack score as its own.
            return rankPool.Reallocate(relatedAttackRank, RankType.Defense, point, relatedAttackRank.rank, need);
        }

        /// <summary>
        /// A zero average distance for the defender means it cannot defend, and a zero one for the
        /// enemy means it can. Otherwise the enemy's arrival time is compared with the player's and
        /// the ratio must reach the difficulty's minimum.
        /// </summary>
        private bool CanDefendPoint(Player player, PointInfo point, Player enemy) {
            var playerDistanceToPoints = AI6Shared.GetAvgDistanceToOwnPoints(point, player);
            if (playerDistanceToPoints == 0) {
                return false;
            }
            var enemyDistanceToPoints = AI6Shared.GetAvgDistanceToOwnPoints(point, enemy);
            if (enemyDistanceToPoints == 0) {
                return true;
            }
            var playerSpeed = player.unitsSpeed;
            var enemySpeed = enemy.unitsSpeed;
            var pointState = mapState.GetPointState(point);
            var enemySpawnRowTime = AI6Shared.GetUnitsRowSpawnTime(enemy);
            // The enemy is assumed to wait until the point's free units would have spawned, at
            // availableUnits/8 rows times the enemy's row time. Example: 16 units at a row time of
            // 1.5 gives a delay of 3. With the enemy at 8 and the player at 6, the ratio is 11/6 ≈
            // 1.83.
            var enemyCalculatedAttackDelay = (pointState.availableUnits / 8) * enemySpawnRowTime;
            var playerTimeToPoints = playerDistanceToPoints / playerSpeed;
            var enemyTimeToPoints = enemyDistanceToPoints / enemySpeed + enemyCalculatedAttackDelay;
            var reactionPercentage = enemyTimeToPoints / playerTimeToPoints;
            return reactionPercentage >= difficulty.canDefendPointMinTimeFactor;
        }

        protected Rank GetUpgradeRank(Player player, PointInfo point) {
            var type = point.baseModule.type;
            var pointLevelIndex = point.baseModule.level - 1;
            // Points at a level past the last row of the upgrade table get no upgrade rank,
            // whatever their type.
            if (pointLevelIndex >= s_upgradeVillageRanks.GetLength(0)) {
                return null;
            }
            var playerUpgradeLevelIndex = GetPlayerUpgradeLevel(player);
            switch (type) {
                case PointInfo.Type.House:
                    // Houses take a fixed table score indexed by point level and player upgrade
                    // level. Towers are scored like a capture at their current level, and other
                    // types are not upgraded.
                    var rank = s_upgradeVillageRanks[pointLevelIndex, playerUpgradeLevelIndex];
                    var need = AI6Shared.GetUpgradeCost(player, point);
                    return rankPool.Allocate(RankType.Upgrade, point, rank, need);
                case PointInfo.Type.Tower:
                    var towerRank = GetPointRank(player, point, point.baseModule.level);
                    var towerNeed = AI6Shared.GetUpgradeCost(player, point);
                    return rankPool.Allocate(RankType.Upgrade, point, towerRank, towerNeed);
                default:
                    return null;
            }
        }

        private bool CanAttackPoint(PointInfo point) {
            // A timeout of zero or less means the point can be attacked from the start.
            var attackTimeout = difficulty.GetAttackTimeout(point.index);
            if (attackTimeout <= 0) {
                return true;
            }
            return battleTime >= attackTimeout;
        }

        /// <summary>
        /// Builds the attack score from the value of the point at its current level and one level
        /// lower, minus the units needed to take it, divided by a distance weight. The need covers
        /// the garrison, units produced while this player's army travels, incoming non-team units,
        /// and either nearby enemy garrisons (for neutral points) or help the owner can send.
        /// </summary>
        protected virtual Rank GetAttackRank(Player player, PointInfo point) {
            var pointState = mapState.GetPointState(point);
            var attackedPointOwner = point.GetOwner();
            // point rank
            var currentLevelPointRank = GetPointRank(player, point, point.baseModule.level);
            // counter attack rank
            var counterAttackPointRank = GetPointRank(player, point, point.baseModule.level - 1);
            var destinationDistance = 0f;
            // different possible distance behavior
            var distanceSafety = difficulty.shared.attackDistanceSafety;
            if (distanceSafety == 0f /* Closest point */) {
                destinationDistance = AI6Shared.GetMinDistanceToOwnPoints(point, player);
            } else if (distanceSafety < 0.5f /* < Closest < Average position */) {
                var closest = AI6Shared.GetMinDistanceToOwnPoints(point, player);
                var avg = AI6Shared.GetAvgDistanceToOwnPoints(point, player);
                destinationDistance = Mathf.Lerp(closest, avg, 2f * distanceSafety);
            } else if (distanceSafety == 0.5f /* Average position */) {
                destinationDistance = AI6Shared.GetAvgDistanceToOwnPoints(point, player);
            } else if (distanceSafety < 1f /* Average position < Max Dist */) {
                var avg = AI6Shared.GetAvgDistanceToOwnPoints(point, player);
                var maj = AI6Shared.GetMaxDistanceToOwnPoints(point, player);
                destinationDistance = Mathf.Lerp(avg, maj, 2f * (distanceSafety - 0.5f));
            } else if (distanceSafety == 1f /* Max distance */) {
                destinationDistance = AI6Shared.GetMaxDistanceToOwnPoints(point, player);
            }
            if (destinationDistance == 0) {
                return null;
            }
            destinationDistance *= difficulty.attackDistanceFactor;
            var travelTime = destinationDistance / player.unitsSpeed;
            var morale = AI6Shared.GetMoralePointsForPlayerMoraleLevel(attackedPointOwner, 1);
            var value = point.baseModule.GetFullDefenseCoefficientForMorale(morale);
            var damageCoefficient = player.GetDamageCoefficient();
            var teamUnitsCount = pointState.teamUnitsOnTheWay[(byte)player.team];
            var totalUnits = pointState.totalUnitsOnTheWay;
            // Counts every unit on the way that is not from the player's team, whether it is
            // attacking or reinforcing.
            var enemiesCount = totalUnits - teamUnitsCount;
            float counterAttackValue;
            if (attackedPointOwner.info.isNeutral) {
                counterAttackValue = GetPossibleCounterAttack(player, point);
            } else {
                counterAttackValue = GetPossibleHelp(player, point, travelTime);
            }
            var pointProductionSpeed = AI6Shared.GetPointProductionSpeed(point);
            var enemyPointUnits = pointState.availableUnits;
            var maxValue = point.GetMaxValue();
            var unitsRowSpawnTime = AI6Shared.GetUnitsRowSpawnTime(player);
            // Production during travel is capped by the room left below the point's maximum value.
            var producedUnits = Mathf.Min(pointProductionSpeed * travelTime, Mathf.Max(0, maxValue - enemyPointUnits));
            var spawned = (enemyPointUnits + producedUnits) * value / damageCoefficient;
            var spawnedRows = Mathf.Floor(spawned / 8);
            var spawnTime = spawnedRows * unitsRowSpawnTime;
            var producedForCaptured = pointProductionSpeed * spawnTime;
            // Takes the larger of production during travel and production during the time needed
            // to spawn out the defended garrison as rows.
            var pendingAttack = Mathf.Max(producedUnits, producedForCaptured);
            var defense = enemyPointUnits + 1 + pendingAttack + enemiesCount + counterAttackValue;
            var timeRatio = damageCoefficient / value - (pointProductionSpeed * unitsRowSpawnTime / 8);
            // Example: defense 13, with damage 1, value 1, production 0.5 and row time 1, gives a
            // ratio of 1 - 0.0625 = 0.9375 and a need of ceil(13.87) = 14.
            var need = Mathf.CeilToInt(defense / timeRatio);
            var actualNeed = need - teamUnitsCount;
            // Team units already heading there count toward the need. A non-negative need is
            // raised to the minimum group size, while a negative one is kept as it is.
            if (actualNeed >= 0) {
                var minGroupSize = difficulty.GetMinGroupSize();
                actualNeed = Mathf.Max(actualNeed, minGroupSize);
            }
            var avgDistance = AI6Shared.GetAvgDistanceToOwnPoints(point, player);
            var pointWeight = avgDistance / maxDistance;
            // A smaller average distance gives a smaller weight, so nearer points get scores of
            // larger magnitude.
            var pointRank = (currentLevelPointRank + counterAttackPointRank - actualNeed) / pointWeight;
            return rankPool.Allocate(RankType.Attack, point, pointRank, actualNeed);
        }

        /// <summary>
        /// Estimates the units the point's owner could produce in the time left after its own trip
        /// to the point, clamped between 0 and its units minus this point's free units minus
        /// reinforcements already on the way.
        /// </summary>
        private float GetPossibleHelp(Player attacker, PointInfo point, float time) {
            var pointState = mapState.GetPointState(point);
            var pointOwner = point.GetOwner();
            var avgDistance = AI6Shared.GetAvgDistanceToOwnPoints(point, pointOwner);
            if (avgDistance == 0) {
                return 0;
            }
            var unitsRowSpawnTime = AI6Shared.GetUnitsRowSpawnTime(pointOwner);
            var timeToPointWithoutAttacking = avgDistance / pointOwner.unitsSpeed;
            var timeForProduction = time - timeToPointWithoutAttacking;
            var producedBeforeAttack = 8 * timeForProduction / unitsRowSpawnTime;
            var alreadyDefend = pointState.defenderUnitsOnTheWay;
            var enemiesOnPoint = pointState.availableUnits;
            var safeUnits = (pointOwner.GetUnitsCount() - enemiesOnPoint) - alreadyDefend;
            var actual = Mathf.Clamp(producedBeforeAttack, 0, safeUnits);
            return actual;
        }

        /// <summary>
        /// Sums the free units of non-allied, non-neutral points within the mean of the min and
        /// average distance, scaled by the difficulty factor. A negative distance is skipped.
        /// </summary>
        public float GetPossibleCounterAttack(Player player, PointInfo point) {
            var minDist = AI6Shared.GetMinDistanceToOwnPoints(point, player);
            var avgDist = AI6Shared.GetAvgDistanceToOwnPoints(point, player);
            var searchRadius = (minDist + avgDist) * 0.5f;
            searchRadius *= difficulty.counterAttackScanRadiusFactor;
            var counterAttackValue = 0f;
            var pointsList = Battle.current.gameplay.points;
            for (var i = 0; i < pointsList.Count; i++) {
                var otherPoint = pointsList[i];
                var owner = otherPoint.GetOwner();
                if (Battle.current.players.InAlliance(owner, player) || owner.info.isNeutral) {
                    continue;
                }
                var dist = AI6Shared.GetDistanceBetweenPoints(point, otherPoint);
                if (dist < 0 || dist > searchRadius) {
                    continue;
                }
                var pointState = mapState.GetPointState(otherPoint);
                counterAttackValue += pointState.availableUnits;
            }
            return counterAttackValue;
        }

        /// <summary>
        /// Enemy free units within the radius, each truncated to int, minus this point's free units
        /// and the allies heading there. A negative result means the point holds more than the
        /// nearby enemies.
        /// </summary>
        protected int GetRelocationNeed(Player player, PointInfo point, float enemyPointScanRadius) {
            var pointState = mapState.GetPointState(point);
            var sumEnemyProduction = 0;
            var pointsList = Battle.current.gameplay.points;
            for (var i = 0; i < pointsList.Count; i++) {
                var otherPoint = pointsList[i];
                var owner = otherPoint.GetOwner();
                if (Battle.current.players.InAlliance(owner, player) || owner.info.isNeutral) {
                    continue;
                }
                var dist = AI6Shared.GetDistanceBetweenPoints(point, otherPoint);
                if (dist < 0 || dist > enemyPointScanRadius) {
                    continue;
                }
                var otherPointState = mapState.GetPointState(otherPoint);
                sumEnemyProduction += (int) otherPointState.availableUnits;
            }
            var defenders = pointState.defenderUnitsOnTheWay;
            var availableUnitsInPointCount = (int) pointState.availableUnits;
            var need = sumEnemyProduction - availableUnitsInPointCount - defenders;
            return need;
        }

        protected virtual Rank GetRelocationRank(Player player, PointInfo point) {
            var minDist = AI6Shared.GetMinDistanceToEnemyPoints(point, player);
            var avgDist = AI6Shared.GetAvgDistanceToEnemyPoints(point, player);
            if (minDist == 0 || avgDist == 0) {
                return null;
            }
            var searchRadius = (minDist + avgDist) * 0.5f;
            var need = GetRelocationNeed(player, point, searchRadius);
            // The score is the scan radius itself, and relocation ranks sort lowest first, so
            // points closer to enemies come first.
            var rank = searchRadius;
            return rankPool.Allocate(RankType.Relocation, point, rank, need);
        }
        
        protected float GetPointRank(Player player, PointInfo point, int customPointLevel) {
            // Clamping to 1 lets the level-minus-one score used in GetAttackRank stay in the table
            // for level-1 points.
            customPointLevel = Mathf.Max(customPointLevel, 1);
            var playerUpgradeLevelIndex = GetPlayerUpgradeLevel(player);
            var pointRank = 0f;
            var type = point.baseModule.type;
            switch (type) {
                case PointInfo.Type.House:
                    pointRank = s_villageRanks[customPointLevel - 1, playerUpgradeLevelIndex];
                    break;
                case PointInfo.Type.Tower:
                    var roadsValue = AI6Shared.GetRoadsCountWithinTowerRange(point);
                    var playerHousesCount = AI6Shared.GetPointsOfSpecificTypeCount(player, PointInfo.Type.House);
                    var totalHousesCount = AI6Shared.GetPointsOfSpecificTypeCount(null, PointInfo.Type.House);
                    var housesVal = playerHousesCount * 2f / totalHousesCount;
                    // Example: factor 1, 3 roads and 2 of 8 houses owned gives housesVal 0.5 and a
                    // score of 5 × 3 × 0.5 = 7.5.
                    pointRank = difficulty.towerRankFactor * 5 * roadsValue * housesVal;
                    break;
                case PointInfo.Type.Smithy:
                    var unitsCount = player.GetUnitsCount();
                    var speed = AI6Shared.GetTotalProductionSpeed(player);
                    // Walks down from the last row to the first one whose threshold in column 0 is
                    // at most this value, stopping at row 0. Example: 100 units and speed 1 give
                    // (100 + 60) × 0.5 = 80, which selects row 3; upgrade level 0 then reads
                    // column 1.
                    var speedFactor = (float) (unitsCount + speed * 60) * 0.5f;
                    var smithyLevelIndex = s_smithyRanks.GetLength(0) - 1;
                    for (; smithyLevelIndex > 0; smithyLevelIndex--) {
                        if (speedFactor >= s_smithyRanks[smithyLevelIndex, 0]) {
                            break;
                        }
                    }
                    pointRank = s_smithyRanks[smithyLevelIndex, 1 + playerUpgradeLevelIndex];
                    break;
                case PointInfo.Type.KingOfTheHill:
                case PointInfo.Type.Domination:
                    // These types use the last village row, whatever their level.
                    pointRank = s_villageRanks[s_villageRanks.GetLength(0) - 1, playerUpgradeLevelIndex];
                    break;
            }
            // Point types not listed keep a score of 0 before the factor is applied.
            var rankFactor = difficulty.GetPointRankFactor(point.index, battleTime);
            var actualRank = pointRank * rankFactor;
            return actualRank;
        }
        
        /// <summary>
        /// Rows are indexed by point level minus one and columns by player upgrade level 0 to 4.
        /// </summary>
        private static readonly float[,] s_villageRanks = new float[,] {
            { 22f, 28.5f, 32f, 34.5f, 36f },
            { 48f, 59f, 66f, 71f, 74f },
            { 78f, 91.5f, 102f, 109.5f, 114f },
            { 112f, 126f, 140f, 150f, 156f },
            { 150f, 162.5f, 180f, 192.5f, 200f },
        };

        /// <summary>
        /// Column 0 is the threshold for selecting a row, and columns 1 to 5 are scores by player
        /// upgrade level.
        /// </summary>
        private static readonly float[,] s_smithyRanks = new float[,] {
            { 20f, 27.5f, 3.5f, 2.5f, 1.5f, 1.5f },
            { 40f, 55f, 7f, 5f, 3f, 3f },
            { 60f, 82.5f, 10.5f, 7.5f, 4.5f, 4.5f },
            { 80f, 110f, 14f, 10f, 6f, 6f },
            { 100f, 137.5f, 17.5f, 12.5f, 7.5f, 7.5f },
            { 120f, 165f, 21f, 15f, 9f, 9f },
            { 140f, 192.5f, 24.5f, 17.5f, 10.5f, 10.5f },
            { 160f, 220f, 28f, 20f, 12f, 12f },
            { 180f, 247.5f, 31.5f, 22.5f, 13.5f, 13.5f },
            { 200f, 275f, 35f, 25f, 15f, 15f },
            { 220f, 302.5f, 38.5f, 27.5f, 16.5f, 16.5f },
            { 240f, 330f, 42f, 30f, 18f, 18f },
            { 260f, 357.5f, 45.5f, 32.5f, 19.5f, 19.5f },
            { 280f, 385f, 49f, 35f, 21f, 21f },
            { 300f, 412.5f, 52.5f, 37.5f, 22.5f, 22.5f },
            { 320f, 440f, 56f, 40f, 24f, 24f },
            { 340f, 467.5f, 59.5f, 42.5f, 25.5f, 25.5f },
            { 360f, 495f, 63f, 45f, 27f, 27f },
            { 380f, 522.5f, 66.5f, 47.5f, 28.5f, 28.5f },
            { 400f, 550f, 70f, 50f, 30f, 30f },
            { 420f, 577.5f, 73.5f, 52.5f, 31.5f, 31.5f },
            { 440f, 605f, 77f, 55f, 33f, 33f },
            { 460f, 632.5f, 80.5f, 57.5f, 34.5f, 34.5f },
            { 480f, 660f, 84f, 60f, 36f, 36f },
            { 500f, 687.5f, 87.5f, 62.5f, 37.5f, 37.5f },
            { 520f, 715f, 91f, 65f, 39f, 39f },
            { 540f, 742.5f, 94.5f, 67.5f, 40.5f, 40.5f },
            { 560f, 770f, 98f, 70f, 42f, 42f },
            { 580f, 797.5f, 101.5f, 72.5f, 43.5f, 43.5f },
            { 600f, 825f, 105f, 75f, 45f, 45f },
            { 620f, 852.5f, 108.5f, 77.5f, 46.5f, 46.5f },
            { 640f, 880f, 112f, 80f, 48f, 48f },
            { 660f, 907.5f, 115.5f, 82.5f, 49.5f, 49.5f },
            { 680f, 935f, 119f, 85f, 51f, 51f },
            { 700f, 962.5f, 122.5f, 87.5f, 52.5f, 52.5f },
            { 720f, 990f, 126f, 90f, 54f, 54f },
            { 740f, 1017.5f, 129.5f, 92.5f, 55.5f, 55.5f },
            { 760f, 1045f, 133f, 95f, 57f, 57f },
            { 780f, 1072.5f, 136.5f, 97.5f, 58.5f, 58.5f },
            { 800f, 1100f, 140f, 100f, 60f, 60f },
            { 820f, 1127.5f, 143.5f, 102.5f, 61.5f, 61.5f },
            { 840f, 1155f, 147f, 105f, 63f, 63f },
            { 860f, 1182.5f, 150.5f, 107.5f, 64.5f, 64.5f },
            { 880f, 1210f, 154f, 110f, 66f, 66f },
            { 900f, 1237.5f, 157.5f, 112.5f, 67.5f, 67.5f },
            { 920f, 1265f, 161f, 115f, 69f, 69f },
            { 940f, 1292.5f, 164.5f, 117.5f, 70.5f, 70.5f },
            { 960f, 1320f, 168f, 120f, 72f, 72f },
            { 980f, 1347.5f, 171.5f, 122.5f, 73.5f, 73.5f },
            { 1000f, 1375f, 175f, 125f, 75f, 75f },
        };

        private static readonly float[,] s_upgradeVillageRanks = new float[,] {
            { 30f, 26.25f, 31.5f, 35.25f, 37.5f },
            { 25f, 21.875f, 26.25f, 29.375f, 31.25f },
            { 16f, 14f, 16.8f, 18.8f, 20f },
        };

        /// <summary>
        /// Capped at 4 so the index stays within the five upgrade-level columns of the tables.
        /// </summary>
        private static int GetPlayerUpgradeLevel(Player player) {
            var upgradeLevel = Mathf.Min(player.smithyCount, 4);
            return upgradeLevel;
        }

        public enum RankType {
            Defense,
            Upgrade,
            Relocation,
            Attack,
        }

        public class Rank {
            public RankType type;
            public PointInfo point;
            public float rank;
            public int need;

            public void Setup(RankType type, PointInfo point, float rank, int need) {
                this.type = type;
                this.point = point;
                this.rank = rank;
                this.need = need;
            }
        }

        /// <summary>
        /// Hands out preallocated Rank objects in order and reuses them after ReleaseAll, so no
        /// Rank is created during Update.
        /// </summary>
        protected class RankPool {
            private readonly Rank[] entries;
            private int freeIndex;

            public RankPool(int capacity) {
                this.entries = new Rank[capacity];
                for (var i = 0; i < entries.Length; i++) {
                    entries[i] = new Rank();
                }
                this.freeIndex = 0;
            }

            /// <summary>
            /// Once capacity is reached it logs an error and returns null, and callers then skip
            /// that rank.
            /// </summary>
            public Rank Allocate(RankType type, PointInfo point, float rank, int need) {
                if (freeIndex < entries.Length) {
                    var entry = entries[freeIndex];
                    freeIndex++;
                    entry.Setup(type, point, rank, need);
                    return entry;
                }
                UnityEngine.Debug.LogError("RankPool: cannot allocate entry!");
                return null;
            }

            /// <summary>
            /// Rewrites an existing entry without taking a new slot.
            /// </summary>
            public Rank Reallocate(Rank entry, RankType type, PointInfo point, float rank, int need) {
                entry.Setup(type, point, rank, need);
                return entry;
            }
            
            public void ReleaseAll() {
                this.freeIndex = 0;
            }
        }

        private class RankComparer : IComparer<Rank> {
            private readonly bool lowestFirst;

            public RankComparer(bool lowestFirst) {
                this.lowestFirst = lowestFirst;
            }
            
            public int Compare(Rank x, Rank y) {
                // Returns the sign of the score difference, giving a descending order for attack
                // ranks and an ascending one for relocation ranks.
                var diff = !lowestFirst ? y.rank - x.rank : x.rank - y.rank;
                return AI6Shared.FloatSign(diff);
            }
        }
    }
}

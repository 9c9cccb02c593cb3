/*
 * Runs one player's computer opponent: it periodically scores every map point, then decides on
 * defending, shifting units between its own points, attacking and upgrading buildings. Each tick,
 * AdvanceTick first counts down the short-lived "no army inside" markers. Once the start-up wait
 * is over, it runs the scan, defense (with redistribution), attack, upgrade and error steps, each
 * on its own countdown, and then advances the task queue. ScanPoints rebuilds the shared
 * pointsData list, the travel-time map and the clusters of own points. The action steps read these
 * and hand unit moves to the task queue. The error value grows with time, fades predicted threats
 * and attack needs toward zero, and drops back to zero when MoveUnits sends units.
 */
using BRINOLIO.Database;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay.Modules.AI.Tasks;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay.PointModules;
using BRINOLIO.Gameplay.Modules.Routes;
using BRINOLIO.Gameplay.Modules.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BishopRouteModule = BRINOLIO.Gameplay.Modules.Routes.Module;

namespace BRINOLIO.Gameplay.Modules.AI.Impl
{
    /// <summary>
    /// Analysis results (pointsData, timingMap, clusters, myPoints) are written only by ScanPoints
    /// and its helpers. The defense, support, attack and upgrade steps use them until the next scan
    /// replaces them.
    /// </summary>
    public class AIBishop : AIBase
    {
        /// <summary>
        /// Marks a point whose computed real value fell to zero or below. The entry lives for
        /// waitForNoArmyInsideTimer seconds, is counted down by CheckNoArmyInside, and
        /// AddNoArmyInside keeps at most one entry per point.
        /// </summary>
        private class NoArmyInsideTimer
        {
            public PointInfo point;
            public float timer;
        }

        /// <summary>
        /// Per-point scores built from scratch on every ScanPoints call, because pointsData is
        /// cleared and refilled. Action steps compare these numbers in "defense units", meaning
        /// unit counts multiplied by the relevant defense or damage coefficient.
        /// </summary>
        public class PointData
        {
            public PointInfo point;
            /// <summary>
            /// Route length to the closest point that has an unlocked route from this one;
            /// PositiveInfinity when there is none.
            /// </summary>
            public float nearestPointDistance;

            /// <summary>
            /// Sum, over groups heading here whose owner is not allied with this point's owner, of
            /// that owner's damage coefficient times the group's aiProgressCount.
            /// </summary>
            public float incomeDamage;
            /// <summary>
            /// Same kind of sum for allied groups heading here, but each count is multiplied by
            /// this point's full defense coefficient.
            /// </summary>
            public float incomeDefense;
            /// <summary>
            /// This point owner's damage coefficient times realValue.
            /// </summary>
            public float attackValue;
            public float attackWeight;
            /// <summary>
            /// Filled only from points this player owns that are not allied with this point's
            /// owner, weighted by the same percentWeight as the two potential sums below.
            /// </summary>
            public float potencialIncomeDamageByMeWeight;
            /// <summary>
            /// Defense that allied points could bring here, weighted by route length through
            /// percentWeight. Neutral points never receive it.
            /// </summary>
            public float potencialIncomeDefense;
            /// <summary>
            /// Damage that hostile, non-neutral points could bring here, weighted the same way as
            /// potencialIncomeDefense.
            /// </summary>
            public float potencialIncomeDamage;

            /// <summary>
            /// Garrison value, plus expected growth over one attack period when the owner is
            /// hostile and not neutral, minus counts still waiting to leave in open groups from
            /// here. The result is floored at 0.
            /// </summary>
            public float realValue;
            /// <summary>
            /// For a hostile tower, the summed tower damage over every unlocked route between two
            /// points allied with this player.
            /// </summary>
            public float dangerousWeight;
            /// <summary>
            /// Longest time one of this player's groups heading here needs to pass, counted in rows
            /// of 8 units. Defense timing uses it as slack.
            /// </summary>
            public float maxAttackWaveIncomeDuration;
            /// <summary>
            /// This player's damage coefficient times the counts of its own groups heading here.
            /// Any value above zero is counted in myAttacksCount.
            /// </summary>
            public float myAttackValue;
            /// <summary>
            /// Units at this point already promised to queued tasks, read from taskQueue during the
            /// scan.
            /// </summary>
            public int reservedCount;
            public float finalPotencialValue;
            public float minCaptureTime;

            /// <summary>
            /// Time-weighted threat from GetAverageDamageToPoint, already faded toward zero by
            /// aiError.
            /// </summary>
            public float potencialDamageValueWithTime;
            /// <summary>
            /// Time-weighted help from GetAverageDefenseToPoint, faded by aiError the same way.
            /// </summary>
            public float potencialDefenseValueWithTime;

            /// <summary>
            /// Travel time of the first contributing hostile source in timingMap, or 0 when none
            /// contributes.
            /// </summary>
            public float minTimeToEnemies;
            public float minTimeToAllies;

            private bool isPriorityInited;
            private bool _isInPriority;
            /// <summary>
            /// Raw unit count of arriving allied groups, without the defense coefficient.
            /// </summary>
            public int incomeDefenseCount;
            /// <summary>
            /// Average route length to neutral points not allied with the owner, or Infinity if
            /// none is reachable. ScanClusters uses it as the cluster radius.
            /// </summary>
            public float averageLengthToEnemies;

            /// <summary>
            /// Earliest minTimeToTarget among hostile groups heading here. It stays
            /// PositiveInfinity when none is coming, so any timing check against it passes.
            /// </summary>
            public float timeToAttack = float.PositiveInfinity;
            /// <summary>
            /// Earliest arrival time of allied groups heading here, PositiveInfinity when none.
            /// </summary>
            public float timeToDefence = float.PositiveInfinity;

            public float protectionValue
            {
                get
                {
                    // Garrison expressed in defense units, for example value 20 with coefficient
                    // 1.5 gives 30.
                    return point.baseModule.value * point.baseModule.GetFullDefenseCoefficient();
                }
            }

            public float interestValue
            {
                // Multiplier of 10 when in priority, otherwise 1, then times 1.2 for neutral
                // points and times 1 or 1.1 by building type. A neutral Smithy outside priority
                // gives 1 * 1.2 * 1.1 = 1.32. Types not listed in the switch, and a null point,
                // return plain 1.
                get
                {
                    if (point == null) return 1;
                    float value = isInPriority ? 10f : 1f;

                    if (point.GetOwner() == Battle.current.players.neutral) value *= 1.2f;
                    switch (point.baseModule.type)
                    {
                        case PointInfo.Type.House:
                            return 1 * value;
                        case PointInfo.Type.Smithy:
                            return 1.1f * value;
                        case PointInfo.Type.Tower:
                            return 1.1f * value;
                    }
                    return 1;
                }
            }

            public bool isInPriority
            {
                get
                {
                    // The first read only sets the init flag; the returned value is whatever
                    // _isInPriority holds.
                    if (isPriorityInited == false)
                    {
                        isPriorityInited = true;
                    }

                    return _isInPriority;
                }
            }

            //оборона сейчас так же как и после всех действий. так как мы можем контролировать больше юнитов, чем физически в замке
            public float fullDefense
            {
                get
                {
                    // A positive value means the point holds after everything already on the way
                    // lands; a negative value is the shortfall in defense units. For example
                    // protection 30, incomeDefense 12 and incomeDamage 50 give -8.
                    return incomeDefense + protectionValue - incomeDamage;
                }
            }
        }

        /// <summary>
        /// Seconds a no-army marker stays in noArmyInsideTimer.
        /// </summary>
        private const float waitForNoArmyInsideTimer = 4f;
        /// <summary>
        /// Delays, thresholds and limits for every step come from here. AdvanceTick stops early
        /// when it is null.
        /// </summary>
        private readonly AIBishopComplexityInfo aiComplexityInfo;

        /// <summary>
        /// Holds one entry per scanned point, without the points listed in ignorePoints, and is
        /// empty again after Reset until the next scan.
        /// </summary>
        public readonly List<PointData> pointsData = new List<PointData>();

        private readonly List<NoArmyInsideTimer> noArmyInsideTimer = new List<NoArmyInsideTimer>();

        /// <summary>
        /// Holds one list per scanned own point, with that point first. Lists may overlap, and
        /// building stops at the first list that holds every own point.
        /// </summary>
        private readonly List<List<PointData>> clusters = new List<List<PointData>>();

        /// <summary>
        /// Points owned exactly by this player (not allies), used for attack when there is a single
        /// cluster and as the upgrade candidates.
        /// </summary>
        private List<PointData> myPoints = new List<PointData>();

        /// <summary>
        /// For each point, maps travel time to the other reachable point. SortedDictionary keeps
        /// keys ascending, so iteration goes from nearest to farthest in time.
        /// </summary>
        private Dictionary<PointData, SortedDictionary<float, PointData>> timingMap = new Dictionary<PointData, SortedDictionary<float, PointData>>();

        /// <summary>
        /// Once true, AwaitForAction lets the AI run every tick until Reset clears it.
        /// </summary>
        private bool readyForAction = false;

        /// <summary>
        /// Количество важных направлений.
        /// </summary>
        private int myAttacksCount;

        /// <summary>
        /// The four countdowns below are in seconds and are reloaded from aiComplexityInfo when
        /// they reach zero.
        /// </summary>
        private float scanTimer;
        private float attackTimer;
        private float defenseTimer;
        private float upgradeTimer;

        /// <summary>
        /// A value from 0 to 1. Threat, help, growth and morale estimates are lerped toward zero by
        /// it, so the longer the AI goes without sending units, the more it underestimates.
        /// </summary>
        private float aiError;

        /// <summary>
        /// Squared distance from myAveragePoint to the closest non-allied point, recomputed on each
        /// scan.
        /// </summary>
        private float minSqrDistanceToEnemy = float.PositiveInfinity;

        /// <summary>
        /// A negative value means the start-up delay has not been loaded yet.
        /// </summary>
        private float awaitForActionTimer = -1;

        /// <summary>
        /// Holds 2000 until InitFarDistance runs; after that it is the longest unlocked route
        /// length on the map. It is the denominator in percentWeight and in attack ranking.
        /// </summary>
        private float maxRouteLenght = 2000;
        private bool isFarPointsInited;

        /// <summary>
        /// Both maps are keyed by int. towersDamage is passed to GetTowersDamageOnRoute for each
        /// attack candidate, and its entries are merged into maxTowersDamage, keeping the larger
        /// value per key. maxTowersDamage is cleared for each target.
        /// </summary>
        private Dictionary<int, int> maxTowersDamage = new Dictionary<int, int>();
        private Dictionary<int, int> towersDamage = new Dictionary<int, int>();

        private readonly TaskQueue taskQueue;

        /// <summary>
        /// Sum of owner.position added once per point this player owns, divided by that count in
        /// ScanPoints.
        /// </summary>
        private Vector2 myAveragePoint;

        /// <summary>
        /// One candidate source for a unit move, carrying route length, travel time, planned count
        /// and expected tower losses for ranking and trimming.
        /// </summary>
        public class MoveUnitsData
        {
            public PointInfo source;

            public PointInfo target;
            public BishopRouteModule.Route route;

            /// <summary>
            /// Units to send. The defense, support and attack planners cut the last chosen source
            /// so the total just covers the need.
            /// </summary>
            public int count;
            public float length;
            public float timeToIncome;
            /// <summary>
            /// Tower damage expected along the route, in units, as returned by
            /// GetTowersDamageOnRoute.
            /// </summary>
            public int damageOnRoute;

            public Dictionary<int, int> damageByTowers = new Dictionary<int, int>();

            public float maxPotencialDefense;
            public float maxPotencialDamage;

            public float minTimeToEnemies;
            public float minTimeToAllies;
        }

        private bool isAttackCountValid
        {
            get
            {
                // A limit of zero or below means unlimited. With maxAttackTargets 2 and two active
                // attacks counted, this turns false.
                return aiComplexityInfo.maxAttackTargets <= 0 || myAttacksCount < aiComplexityInfo.maxAttackTargets;
            }
        }

        /// <summary>
        /// Builds timingMap: for every ordered pair of scanned points with an unlocked route, the
        /// time is the route's AI length divided by the speed of the destination owner's units.
        /// Pairs with no route are left out. Two destinations with exactly equal times share one
        /// key, so the later one in the list replaces the earlier.
        /// </summary>
        private void ScanTiming()
        {
            timingMap.Clear();
            List<PointData> allPoints = pointsData;
            BishopRouteModule routes = Battle.current.routes;
            for (int i = 0; i < allPoints.Count; i++)
            {
                PointData point1 = allPoints[i];
                SortedDictionary<float, PointData> timings = new SortedDictionary<float, PointData>();
                for (int q = 0; q < allPoints.Count; q++)
                {
                    PointData point2 = allPoints[q];
                    if (point1 == point2) continue;
                    bool isMirror;
                    BishopRouteModule.Route route = routes.FindUnlocked(point1.point, point2.point, out isMirror);
                    if (route == null) continue;
                    Player owner = point2.point.GetOwner();
                    float speed = owner.GetUnitsSpeed(false);
                    float time = route.GetAILength() / speed;
                    timings[time] = point2;
                }
                timingMap[point1] = timings;
            }
        }

        /// <summary>
        /// Runs once per instance. Each unordered pair is checked once (w starts at q + 1) to find
        /// the longest unlocked route among all gameplay points, not only scanned ones.
        /// </summary>
        private void InitFarDistance()
        {
            if (isFarPointsInited) return;
            isFarPointsInited = true;
            maxRouteLenght = 0;

            List<PointInfo> points = Battle.current.gameplay.points;
            for (int q = 0; q < points.Count; q++)
            {
                PointInfo point1 = points[q];

                for (int w = q + 1; w < points.Count; w++)
                {
                    PointInfo point2 = points[w];

                    bool isMirror;
                    BishopRouteModule.Route route = Battle.current.routes.FindUnlocked(point1, point2, out isMirror);
                    if (route == null) continue;
                    maxRouteLenght = Mathf.Max(maxRouteLenght, route.GetAILength());
                }
            }
        }

        /// <summary>
        /// All countdowns start at their full periods, so the first scan and first actions wait one
        /// period after the start-up delay ends. A negative firstActionDelay is clamped to 0.
        /// </summary>
        public AIBishop(Module module, Battle battle, Player player) : base(module, battle, player, Algorithm.Bishop)
        {
            aiComplexityInfo = player.aiComplexityInfo as AIBishopComplexityInfo;

            attackTimer = aiComplexityInfo.attackParameters.delayBetweenActions;
            defenseTimer = aiComplexityInfo.defenseParameters.delayBetweenActions;
            upgradeTimer = aiComplexityInfo.upgradePeriod;
            scanTimer = aiComplexityInfo.analyzePeriod;
            taskQueue = new TaskQueue(this);
            awaitForActionTimer = Mathf.Max(aiComplexityInfo.firstActionDelay, 0);
        }

        /// <summary>
        /// Marker countdown and the task queue advance even while AwaitForAction holds the decision
        /// steps back. Returns false without doing anything when there is no battle, when the base
        /// tick refuses, or when the player or settings are missing.
        /// </summary>
        public override bool AdvanceTick(float deltaTime)
        {
            if (Battle.current == null) return false;
            if (base.AdvanceTick(deltaTime) == false) return false;
            if (player == null || aiComplexityInfo == null) return false;
            CheckNoArmyInside(deltaTime);
            IterateAI(deltaTime);
            taskQueue.AdvanceTick(deltaTime);
            return true;
        }

        /// <summary>
        /// Decrements every marker. RemoveAll runs only when at least one marker has expired, which
        /// avoids the lambda pass on most ticks.
        /// </summary>
        private void CheckNoArmyInside(float deltaTime)
        {
            bool needToRemove = false;
            foreach (NoArmyInsideTimer noArmyTimer in noArmyInsideTimer)
            {
                noArmyTimer.timer -= deltaTime;
                needToRemove |= noArmyTimer.timer <= 0;
            }
            if (!needToRemove) return;

            noArmyInsideTimer.RemoveAll(x => x.timer <= 0);
        }

        /// <summary>
        /// Returns true while the AI must still wait. When awaitForPlayerAction is set, the delay
        /// does not count down until the local player has completed an action. With
        /// firstActionDelay 3 and 1-second ticks the timer goes 2, 1, 0, and the AI becomes ready
        /// on the third tick.
        /// </summary>
        private bool AwaitForAction(float deltaTime)
        {
            if (readyForAction == true) return false;
            if (aiComplexityInfo.awaitForPlayerAction && Battle.current.players.me.hasAnyActionComplete == false) return true;

            if (awaitForActionTimer < 0)
            {
                awaitForActionTimer = Mathf.Max(aiComplexityInfo.firstActionDelay, 0);
            }
            awaitForActionTimer -= deltaTime;

            if (awaitForActionTimer > 0) return true;
            readyForAction = true;
            return false;
        }

        /// <summary>
        /// Scan comes first so that, when countdowns expire together, defense and attack use fresh
        /// scores. Defense also runs before attack.
        /// </summary>
        private void IterateAI(float deltaTime)
        {
            if (Battle.current == null) return;
            if (AwaitForAction(deltaTime)) return;
            IterateScan(deltaTime);
            IterateDefense(deltaTime);
            IterateAttack(deltaTime);
            IterateUpgrade(deltaTime);
            IterateError(deltaTime);
        }

        private void IterateScan(float deltaTime)
        {
            scanTimer -= deltaTime;
            if (scanTimer > 0) return;

            // Reloaded before scanning, so the period does not drift with scan cost.
            scanTimer = aiComplexityInfo.analyzePeriod;
            ScanPoints();
        }

        private void IterateAttack(float deltaTime)
        {
            attackTimer -= deltaTime;
            if (attackTimer > 0) return;

            // Adds a random delay drawn between 0 and half the period, so attacks are not evenly
            // spaced. The timer is reloaded even when the attack limit then blocks the attempt.
            attackTimer = aiComplexityInfo.attackParameters.delayBetweenActions;
            attackTimer += Random.GetFloat(0, attackTimer / 2);

            if (!isAttackCountValid) return;

            DoAttack();
        }

        private void IterateDefense(float deltaTime)
        {
            defenseTimer -= deltaTime;
            if (defenseTimer > 0) return;

            // Uses the same jitter as attack. DoSupport runs after DoDefense whether or not
            // defense queued anything.
            defenseTimer = aiComplexityInfo.defenseParameters.delayBetweenActions;
            defenseTimer += Random.GetFloat(0, defenseTimer / 2);
            DoDefense();
            DoSupport();
        }

        private void IterateUpgrade(float deltaTime)
        {
            upgradeTimer -= deltaTime;
            if (upgradeTimer > 0) return;

            upgradeTimer = aiComplexityInfo.upgradePeriod;
            DoUpgrade();
        }

        private void ResetError()
        {
            aiError = 0;
        }

        private void IterateError(float deltaTime)
        {
            // additionalErrorPrecentPerSecond is a percentage: at 5 percent per second the error
            // reaches 0.5 after 10 seconds, and the clamp holds it at 1 after that.
            aiError += deltaTime * aiComplexityInfo.additionalErrorPrecentPerSecond / 100;
            aiError = Mathf.Clamp01(aiError);
        }

        /// <summary>
        /// Clears scores and error and restarts the start-up wait. Clusters, myPoints and the
        /// action countdowns keep their values until the next scan or expiry.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            pointsData.Clear();
            ResetError();

            readyForAction = false;
            awaitForActionTimer = Mathf.Max(aiComplexityInfo.firstActionDelay, 0);
        }

        private void AddNoArmyInside(PointInfo point)
        {
            if (noArmyInsideTimer.Any(x => x.point == point)) return;
            NoArmyInsideTimer timer = new NoArmyInsideTimer();
            timer.point = point;
            timer.timer = waitForNoArmyInsideTimer;
            noArmyInsideTimer.Add(timer);
        }

        /// <summary>
        /// Builds pointsData in several passes: per-point values and potentials, tower danger, the
        /// own centre and attack count, the timing map, time-weighted threat and help, and finally
        /// the clusters. Later passes read fields that earlier passes wrote.
        /// </summary>
        private void ScanPoints()
        {
            // Must run before the potential pass, which divides by maxRouteLenght.
            InitFarDistance();

            pointsData.Clear();
            // Without a unit manager pointsData stays empty, so every action step finds nothing to
            // do.
            if (Battle.current.units == null) return;

            myAveragePoint = Vector2.zero;
            float myDamage = player.GetDamageCoefficient();
            int myPointsCount = 0;
            Player neutral = Battle.current.players.neutral;
            IntrusiveList<UnitGroup> groups = Battle.current.units.groups;
            float padding = Battle.current.parameters.units.columnsPadding;

            for (int q = 0; q < points.Count; q++)
            {
                Player owner = points[q].GetOwner();
                if (owner == GetOwner())
                {
                    // Counted before the ignorePoints check, so ignored own points still move the
                    // average.
                    myAveragePoint += owner.position;
                    myPointsCount++;
                }
                if (ignorePoints != null && ignorePoints.Contains(q)) continue;

                PointData data = new PointData();
                pointsData.Add(data);
                data.point = points[q];
                data.nearestPointDistance = GetDistanceToNearestPoint(data.point);
                float realValue = data.point.baseModule.value;
                if (owner != neutral && !InAlliance(player, owner))
                {
                    // Hostile production is projected over one attack period, so a growing enemy
                    // House looks as strong as it will be at the next attack.
                    realValue += GetUnitsIncreaseCount(data.point, aiComplexityInfo.attackParameters.delayBetweenActions, true);
                }

                UnitGroup group = groups.first;
                while (group != null)
                {
                    // The next link is read before any continue, so skipping a group cannot stall
                    // the walk.
                    UnitGroup nextGroup = group;
                    group = group.next;
                    // Fake groups owned by this player or its allies are ignored entirely.
                    if (InAlliance(nextGroup.owner, GetOwner()) && nextGroup.isFake) continue;
                    if (nextGroup.closed == false && nextGroup.fromPoint == data.point)
                    {
                        // Units still waiting to leave an open group are no longer available at
                        // the source.
                        realValue -= nextGroup.needCount;
                    }
                    if (nextGroup.toPoint != data.point) continue;
                    // Alliance is judged against the point's owner, so for an enemy point the
                    // enemy's own reinforcements count as defense.
                    if (InAlliance(nextGroup.owner, owner))
                    {
                        int incomeCount = nextGroup.aiProgressCount;
                        float defense = data.point.baseModule.GetFullDefenseCoefficient() * incomeCount;
                        data.incomeDefenseCount += incomeCount;
                        data.incomeDefense += defense;
                        data.timeToDefence = Mathf.Min(data.timeToDefence, nextGroup.minTimeToTarget);
                    }
                    else
                    {
                        float income = nextGroup.owner.GetDamageCoefficient() * nextGroup.aiProgressCount;
                        data.incomeDamage += income;
                        data.timeToAttack = Mathf.Min(data.timeToAttack, nextGroup.minTimeToTarget);

                        if (nextGroup.owner == GetOwner())
                        {
                            data.myAttackValue += myDamage * nextGroup.count;
                            // Rows of 8 units spaced by columnsPadding: a count of 20 gives
                            // floor(2.5) = 2 rows. With padding 10 and speed 50, that is 2 * 10 /
                            // 50 = 0.4 seconds.
                            float incomeDuration = Mathf.FloorToInt(nextGroup.aiProgressCount / 8f) * padding / nextGroup.owner.GetUnitsSpeed(false);
                            data.maxAttackWaveIncomeDuration = Mathf.Max(data.maxAttackWaveIncomeDuration, incomeDuration);
                        }
                    }
                }
                realValue = Mathf.Max(0, realValue);
                data.realValue = realValue;
                if (realValue <= 0)
                {
                    // Points left with no garrison get a marker.
                    AddNoArmyInside(data.point);
                }
                data.attackValue = data.point.GetOwner().GetDamageCoefficient() * realValue;
                for (int w = 0; w < points.Count; w++)
                {
                    if (q == w) continue;
                    PointInfo enemy = points[w];
                    bool isMirror = false;
                    // The route is looked up from the other point toward this one, because this
                    // pass measures what could arrive here.
                    BishopRouteModule.Route route = Battle.current.routes.FindUnlocked(enemy, data.point, out isMirror);
                    if (route == null || route.GetAILength() <= 0) continue;
                    Player enemyOwner = enemy.baseModule.GetOwner();
                    float otherRealValue = enemy.baseModule.value;
                    if (!InAlliance(enemyOwner, data.point.GetOwner()))
                    {
                        otherRealValue += GetUnitsIncreaseCount(enemy, aiComplexityInfo.attackParameters.delayBetweenActions, true);
                    }
                    otherRealValue = Mathf.Max(0, otherRealValue);

                    float length = route.GetAILength();
                    float totalDamageOnRoute = GetTowersDamageOnRoute(enemy, data.point, (int)otherRealValue, enemyOwner);
                    // Units expected to die to towers on the way are removed before weighting.
                    otherRealValue = Mathf.Max(0, otherRealValue - totalDamageOnRoute);
                    // Close sources weigh more: with maxRouteLenght 2000, a route of 500 and a
                    // nearest distance of 300 give (2000 - 500 - 300) / 2000 = 0.6. Very long
                    // routes make the weight negative.
                    float percentWeight = (maxRouteLenght - length - data.nearestPointDistance) / maxRouteLenght;

                    if (InAlliance(enemyOwner, data.point.GetOwner()))
                    {
                        float defense = data.point.baseModule.GetFullDefenseCoefficient() * otherRealValue;
                        if (data.point.GetOwner() != neutral) data.potencialIncomeDefense += defense * percentWeight;
                    }
                    else
                    {
                        float damageCoef = enemy.GetOwner().GetDamageCoefficient();
                        float damage = damageCoef * otherRealValue;
                        if (enemyOwner != neutral) data.potencialIncomeDamage += damage * percentWeight;
                    }

                    // Adds only sources owned by this player that could hit a point whose owner is
                    // not its ally.
                    if (enemyOwner == player && !InAlliance(data.point.GetOwner(), enemyOwner))
                    {
                        data.potencialIncomeDamageByMeWeight += enemy.GetOwner().GetDamageCoefficient() * otherRealValue * percentWeight;
                    }
                }
            }

            float unitsSpeed = player.GetUnitsSpeed(false);

            // Hostile towers are scored by how much they would hurt this side's own traffic. Each
            // unordered pair of allied points is checked in one direction only.
            for (int q = 0; q < pointsData.Count; q++)
            {
                PointData data1 = pointsData[q];
                if (data1.point.baseModule.type != PointInfo.Type.Tower) continue;
                if (InAlliance(data1.point.GetOwner(), player)) continue;

                for (int w = 0; w < pointsData.Count; w++)
                {
                    PointData data2 = pointsData[w];
                    if (InAlliance(data2.point.GetOwner(), player) == false) continue;
                    for (int e = w + 1; e < pointsData.Count; e++)
                    {
                        PointData data3 = pointsData[e];
                        if (InAlliance(data3.point.GetOwner(), player) == false) continue;

                        bool isMirror = false;
                        BishopRouteModule.Route route = Battle.current.routes.FindUnlocked(data2.point, data3.point, out isMirror);
                        if (route == null) continue;

                        int damage = data1.point.towerModule.GetDamageBySpline(route, padding, unitsSpeed);
                        data1.dangerousWeight += damage;
                    }
                }
            }

            if (myPointsCount > 0)
            {
                myAveragePoint /= myPointsCount;
            }

            // Rebuilt here so isAttackCountValid reflects groups actually on the way;
            // DoClusterAttack then raises it for each new attack task.
            myAttacksCount = 0;
            minSqrDistanceToEnemy = Mathf.Infinity;

            for (int q = 0; q < pointsData.Count; q++)
            {
                PointData data1 = pointsData[q];
                if (InAlliance(GetOwner(), data1.point.GetOwner()) == false)
                {
                    float sqrDistance = (data1.point.GetPosition() - myAveragePoint).sqrMagnitude;
                    if (sqrDistance < minSqrDistanceToEnemy)
                    {
                        minSqrDistanceToEnemy = sqrDistance;
                    }
                }
                if (data1.myAttackValue > 0)
                {
                    myAttacksCount++;
                }
            }

            // Must run after pointsData is complete, since timingMap is keyed by these PointData
            // objects, and before the loop below reads it.
            ScanTiming();

            for (int q = 0; q < pointsData.Count; q++)
            {
                PointData data1 = pointsData[q];
                Player dataOwner = data1.point.GetOwner();
                // Only neutral points pass this filter.
                data1.averageLengthToEnemies = GetAverageLength(data1.point, x =>
                {
                    Player owner = x.point.GetOwner();
                    return owner == neutral && !InAlliance(dataOwner, x.point.GetOwner());
                });
                data1.reservedCount = taskQueue.GetReservedCount(data1.point);

                BaseModule baseModule = data1.point.baseModule;
                // Publishes this scan's values on the building, where other code can read them.
                baseModule.aiAttackValue = data1.attackValue;
                baseModule.aiDefenseValue = data1.fullDefense;
                baseModule.aiPotencialValue = data1.finalPotencialValue;

                float minTimeToEnemies;
                float potencialDamage = GetAverageDamageToPoint(data1, out minTimeToEnemies);
                // Fading example: a threat of 40 with aiError 0.25 becomes 30.
                potencialDamage = Mathf.Lerp(potencialDamage, 0, aiError);

                float minTimeToAllies;
                float potencialDefense = GetAverageDefenseToPoint(data1, out minTimeToAllies);
                potencialDefense = Mathf.Lerp(potencialDefense, 0, aiError);

                data1.potencialDamageValueWithTime = potencialDamage;
                data1.potencialDefenseValueWithTime = potencialDefense;

                data1.minTimeToEnemies = minTimeToEnemies;
                data1.minTimeToAllies = minTimeToAllies;

                baseModule.aiMaxPotencialDamageValue = data1.potencialDamageValueWithTime;
                baseModule.aiMaxPotencialDefenseValue = data1.potencialDefenseValueWithTime;
                baseModule.aiMinTimeToEnemies = minTimeToEnemies;
                baseModule.aiMinTimeToAllies = minTimeToAllies;
            }

            // Last, because cluster radius uses averageLengthToEnemies from the loop above.
            ScanClusters();
        }

        /// <summary>
        /// Point B joins A's cluster when an unlocked route from A to B is no longer than A's
        /// averageLengthToEnemies and tower damage on it is below half of A's value. Membership is
        /// judged from A only. With points A, B, C where A reaches both, the first cluster is [A,
        /// B, C] and the loop stops.
        /// </summary>
        private void ScanClusters()
        {
            myPoints = pointsData.Where(x => x.point.GetOwner() == player).ToList();
            clusters.Clear();

            BishopRouteModule routes = Battle.current.routes;
            for (int q = 0; q < myPoints.Count; q++)
            {
                List<PointData> cluster = new List<PointData>();
                PointData myPoint = myPoints[q];
                cluster.Add(myPoint);

                for (int w = 0; w < myPoints.Count; w++)
                {
                    PointData otherPoint = myPoints[w];
                    if (otherPoint == myPoint) continue;
                    bool isMirror;
                    BishopRouteModule.Route route = routes.FindUnlocked(myPoint.point, otherPoint.point, out isMirror);
                    if (route == null || route.GetAILength() > myPoint.averageLengthToEnemies) continue;
                    int damage = GetTowersDamageOnRoute(route, (int)myPoint.point.baseModule.value, null, null);
                    if (damage >= myPoint.point.baseModule.value / 2f) continue;

                    cluster.Add(otherPoint);
                }
                clusters.Add(cluster);
                if (cluster.Count == myPoints.Count) break;
            }
        }

        /// <summary>
        /// Returns false and sends nothing for a null target or an empty or null list. Otherwise it
        /// orders every source to go and sets the error back to zero.
        /// </summary>
        public bool MoveUnits(PointInfo target, IList<MoveUnitsData> moveUnitsDataList)
        {
            if (moveUnitsDataList == null || target == null || moveUnitsDataList.Count == 0) return false;
            for (int q = 0; q < moveUnitsDataList.Count; q++)
            {
                MoveUnitsData data = moveUnitsDataList[q];
                data.source.Go(target, data.count);
            }
            ResetError();
            return true;
        }

        /// <summary>
        /// Single-source form: sends the stored count and resets the error, always returning true.
        /// </summary>
        public bool MoveUnits(PointInfo target, MoveUnitsData moveUnitsData)
        {
            moveUnitsData.source.Go(target, moveUnitsData.count);
            ResetError();
            return true;
        }

        /// <summary>
        /// Clusters are tried in order, and the first cluster that queues a defense task ends the
        /// step.
        /// </summary>
        private bool DoDefense()
        {
            if (!enableDefense) return false;

            foreach (List<PointData> clusterPoints in clusters)
            {
                if (DoClusterDefense(clusterPoints)) return true;
            }
            return false;
        }

        private bool DoClusterDefense(List<PointData> clusterPoints)
        {
            // Points with negative fullDefense, ordered so the smallest shortfall comes first.
            List<PointData> needInDefense = clusterPoints.Where(x => x.fullDefense < 0).OrderByDescending(x => x.fullDefense).ToList();
            if (needInDefense.Count == 0) return false;

            // Donors are the other cluster points that still have positive fullDefense.
            List<PointData> sourcePoints = clusterPoints.Where(x => needInDefense.Contains(x) == false && x.fullDefense > 0).ToList();
            if (sourcePoints.Count == 0) return false;

            float unitsSpeed = player.GetUnitsSpeed(false);
            bool hasTask = false;

            AIBishopComplexityInfo.AIActionParameters BParam = aiComplexityInfo.defenseParameters;

            for (int q = 0; q < needInDefense.Count; q++)
            {
                PointData pointToDefense = needInDefense[q];
                // Converts the shortfall back to units and adds a margin of 10. For example
                // fullDefense -30 with coefficient 1.5 gives 20 + 10 = 30 units.
                float needValue = (-pointToDefense.fullDefense) / pointToDefense.point.baseModule.GetFullDefenseCoefficient() + 10;

                // Each donor offers its free units. After tower losses it must keep at least one
                // unit, or more than 8 when towers hit the route, and the offer must meet
                // minCountPerBuilding and minPercentToAction of the donor's value.
                List<MoveUnitsData> datas = sourcePoints.Select(x =>
                {
                    MoveUnitsData data = new MoveUnitsData();
                    bool isMirror = false;
                    data.route = Battle.current.routes.FindUnlocked(x.point, pointToDefense.point, out isMirror);
                    data.length = data.route != null ? data.route.GetAILength() : Mathf.Infinity;
                    data.source = x.point;
                    data.timeToIncome = data.length / unitsSpeed;
                    if (x.incomeDamage > 0)
                    {
                        // A donor under attack keeps enough units to absorb the incoming damage:
                        // realValue 40, reserved 5, incomeDamage 15 and coefficient 1.5 leave 40 -
                        // 5 - 10 = 25.
                        data.count = (int)(x.realValue - x.reservedCount - x.incomeDamage / x.point.baseModule.GetFullDefenseCoefficient());
                    }
                    else
                    {
                        data.count = (int)x.realValue - x.reservedCount;
                    }
                    data.damageOnRoute = GetTowersDamageOnRoute(data.route, data.count);
                    return data;
                })
                .Where(x => x.damageOnRoute <= 0 ? x.count > 0 : x.count - x.damageOnRoute > 8)
                .Where(x => x.count >= BParam.minCountPerBuilding && x.count >= x.source.baseModule.value * BParam.minPercentToAction / 100)
                .OrderBy(x => x.minTimeToAllies - x.minTimeToEnemies)
                .ToList();

                int sum = 0;
                int dataIndex = 0;
                // Caps how many donors may take part in one defense.
                if (BParam.maxBuildingsForAction > 0 && datas.Count > 0)
                {
                    datas = datas.GetRange(0, Mathf.Min(datas.Count, BParam.maxBuildingsForAction));
                }
                for (int w = 0; w < datas.Count; w++)
                {
                    MoveUnitsData data = datas[w];
                    sum += data.count;

                    // The last donor is cut to the exact remainder, then raised back to the
                    // minimums. With need 30 and offers 25 and 12, the sum 37 cuts the second
                    // offer to 5, or to minCountPerBuilding if that is larger.
                    if (sum >= needValue)
                    {
                        MoveUnitsData correctData = datas[w];
                        correctData.count -= (sum - (int)needValue);
                        correctData.count = Mathf.Max(correctData.count, (int)(correctData.source.baseModule.value * BParam.minPercentToAction / 100));
                        correctData.count = Mathf.Max(correctData.count, BParam.minCountPerBuilding);
                        dataIndex = w + 1;
                        break;
                    }
                }
                // When the donors together cannot reach the need, this point gets no help at all
                // this round.
                if (dataIndex == 0) continue;
                datas = datas.GetRange(0, dataIndex);

                //Не отправлять юнитов, если они долетят на защиту замка позже, чем противник будет штурмовать
                datas = datas.Where(x => x.timeToIncome <= pointToDefense.timeToAttack + aiComplexityInfo.defenseParameters.delayBetweenActions + pointToDefense.maxAttackWaveIncomeDuration).ToList();
                // hasTask ends up holding the result of the AddTask call for the last point in the
                // loop.
                hasTask = taskQueue.AddTask(datas, pointToDefense.point, TaskBase.TaskType.Defense) != null;
            }
            return hasTask;
        }

        private bool DoSupport()
        {
            // Runs per cluster; the first cluster that queues a move ends the step.
            if (!enableRelocation) return false;

            foreach (List<PointData> clusterPoints in clusters)
            {
                //Не занимаемся перекидыванием юнитей, если домена под атакой
                bool isNeedDefense = false;
                for (int q = 0; q < clusterPoints.Count; q++)
                {
                    if (clusterPoints[q].incomeDamage > 0)
                    {
                        isNeedDefense = true;
                        break;
                    }
                }
                if (isNeedDefense) continue;
                if (DoClusterSupport(clusterPoints)) return true;
            }
            return false;
        }

        private bool DoClusterSupport(List<PointData> clusterPoints)
        {
            // A single point has no one to share with.
            if (clusterPoints.Count <= 1) return false;

            float myCount = clusterPoints.Sum(x => x.realValue);

            float averagePotencialDamage = clusterPoints.Average(x => x.potencialDamageValueWithTime);

            // diff spreads the cluster's total units in proportion to threat. With threats 10 and
            // 30 (average 20) and 100 units in total, diff is +50 for the first point and -50 for
            // the second.
            var allPoints = clusterPoints.Select(x =>
            new { value = x.point.baseModule.value, diff = (averagePotencialDamage - x.potencialDamageValueWithTime) * myCount / averagePotencialDamage, x.potencialDamageValueWithTime, x.incomeDamage, data = x }).ToList();

            // Points with less than average threat and no incoming damage can give units.
            var sourcePoints = allPoints.Where(x => x.diff > 0 && x.incomeDamage <= 0).ToList();
            if (sourcePoints.Count == 0) return false;

            // Only points short by at least 16 units receive units, largest shortfall first.
            var needPoints = allPoints.Where(x => x.diff <= -16 && x.incomeDamage <= 0).OrderBy(x => x.diff).ToList();
            if (needPoints.Count == 0) return false;

            BishopRouteModule routes = Battle.current.routes;
            float unitsSpeed = player.GetUnitsSpeed(false);

            for (int q = 0; q < needPoints.Count; q++)
            {
                var weakPoint = needPoints[q];
                float needCount = -weakPoint.diff; //16 на добивание неизвестности.

                // Sources are first ordered by route length from the weak point. The following
                // OrderByDescending on free value is stable in LINQ, so equal values keep the
                // nearer source first.
                var sortedByLengthSources = sourcePoints.OrderBy(x =>
                {
                    bool isMirror;
                    BishopRouteModule.Route route = routes.FindUnlocked(weakPoint.data.point, x.data.point, out isMirror);
                    return route != null ? route.GetAILength() : Mathf.Infinity;
                }).ToList();
                // Each source keeps 20 units and sends at most the need minus 20. After tower
                // losses at least half the sent units and at least 8 must arrive.
                List<MoveUnitsData> movePoints = sortedByLengthSources
                .OrderByDescending(x => x.data.point.baseModule.value - x.data.reservedCount)
                .Select(x =>
                {
                    MoveUnitsData data = new MoveUnitsData();
                    bool isMirror = false;
                    BishopRouteModule.Route route = Battle.current.routes.FindUnlocked(x.data.point, weakPoint.data.point, out isMirror);
                    data.length = route != null ? route.GetAILength() : Mathf.Infinity;
                    data.source = x.data.point;
                    data.timeToIncome = data.length / unitsSpeed;
                    // Example: a source value of 60 and a need of 50 give min(40, 30) = 30 units.
                    data.count = (int)Mathf.Min(x.data.point.baseModule.value - 20, needCount - 20);
                    data.damageOnRoute = GetTowersDamageOnRoute(route, data.count);
                    return data;
                })
                .Where(x => x.count - x.damageOnRoute >= x.count / 2 && x.count - x.damageOnRoute >= 8)
                .ToList();

                if (movePoints.Count == 0) continue;

                int index = 0;

                for (int w = 0; w < movePoints.Count; w++)
                {
                    index = w + 1;
                    // When the running need drops to zero or below, the overshoot is subtracted
                    // from the last source. With need 50 and offers 30 and 30, the second becomes
                    // 20. If the need is never covered, every source is used.
                    needCount -= movePoints[w].count;
                    if (needCount <= 0)
                    {
                        movePoints[w].count += (int)needCount;
                        break;
                    }
                }
                movePoints = movePoints.GetRange(0, index);
                // One successful redistribution per call is enough.
                TaskBase task = taskQueue.AddTask(movePoints, weakPoint.data.point, TaskBase.TaskType.Defense);
                if (task != null)
                {
                    return true;
                }
            }
            return false;
        }

        private bool DoAttack()
        {
            // Objective sources let attacks happen even when attacks are disabled.
            if (!enableAttack && objectiveSources == null) return false;
            if (!isAttackCountValid) return false;

            // With one cluster its points are the same as myPoints, so myPoints is passed
            // directly.
            if (clusters.Count == 1)
            {
                return DoClusterAttack(myPoints);
            }

            foreach (List<PointData> clusterPoints in clusters)
            {
                if (DoClusterAttack(clusterPoints)) return true;
            }
            return false;
        }

        private bool DoClusterAttack(List<PointData> clusterPoints)
        {
            if (clusterPoints.Count == 0) return false;
            List<PointData> objectivePoints = pointsData;
            // Targets are every scanned point not allied with this player. When objectiveTargets
            // is set and any of them is among these, only those are kept.
            objectivePoints = objectivePoints.Where(x => InAlliance(player, x.point.GetOwner()) == false).ToList();
            List<PointData> sortedByStrongPoints = objectivePoints;
            if (objectiveTargets != null && objectiveTargets.Length > 0)
            {
                sortedByStrongPoints = sortedByStrongPoints.Where(x => objectiveTargets.Contains(x.point.index) == true).ToList();
                if (sortedByStrongPoints.Count == 0) sortedByStrongPoints = objectivePoints;
            }

            if (ignorePoints != null)
            {
                sortedByStrongPoints = sortedByStrongPoints.Where(x => ignorePoints.Contains(x.point.index) == false).ToList();
            }

            // Targets farthest in time from their first hostile source are tried first.
            sortedByStrongPoints = sortedByStrongPoints.OrderByDescending(x => x.minTimeToEnemies).ToList();
            float unitsSpeed = player.GetUnitsSpeed(false);
            float myDamage = player.GetDamageCoefficient();

            bool hasTask = false;

            List<List<MoveUnitsData>> cachedData = new List<List<MoveUnitsData>>();
            AIBishopComplexityInfo.AIActionParameters AParam = aiComplexityInfo.attackParameters;
            Player neutral = Battle.current.players.neutral;

            for (int q = 0; q < sortedByStrongPoints.Count; q++)
            {
                PointData target = sortedByStrongPoints[q];
                // Skips targets that already have hostile groups heading in, or any task from the
                // queue.
                if (target.incomeDamage > 0) continue;
                TaskBase task = taskQueue.GetTaskWithTarget(target.point);
                if (task != null) continue;

                if (clusterPoints.Any(x => x == target)) continue; //Зачем ему себя атаковать?

                maxTowersDamage.Clear();
                List<MoveUnitsData> datas = null;
                if (objectiveSources == null)
                {
                    IEnumerable<PointData> objectiveSourcePoints = clusterPoints
                    .Where(x => x.realValue > x.reservedCount)
                    .Where(x => (x.fullDefense > 0 || x.fullDefense < 0 && x.incomeDefense <= 0) && x.potencialDefenseValueWithTime + x.protectionValue - x.reservedCount * x.point.baseModule.GetFullDefenseCoefficient() > x.potencialDamageValueWithTime);
                    // A donor needs free units beyond its reservations and must not be in trouble
                    // itself: fullDefense above zero, or below zero with no help coming. Its
                    // potential help plus garrison, minus reserved units, must also exceed its
                    // potential threat. The kept offers have a route and meet minCountPerBuilding
                    // and minPercentToAction, ordered by the donor's minTimeToEnemies, safest
                    // first.
                    datas = objectiveSourcePoints
                    .Select(x =>
                    {
                        MoveUnitsData data = new MoveUnitsData();
                        bool isMirror = false;
                        BishopRouteModule.Route route = Battle.current.routes.FindUnlocked(target.point, x.point, out isMirror);
                        data.length = route != null ? route.GetAILength() : Mathf.Infinity;
                        data.source = x.point;
                        data.target = target.point;
                        data.timeToIncome = data.length / unitsSpeed;
                        data.count = (int)(x.realValue - x.reservedCount);
                        float sourceProtectValue = x.point.baseModule.GetFullDefenseCoefficient();
                        if (x.incomeDamage > 0)
                        {
                            if (sourceProtectValue <= 0)
                            {
                                data.count = 0;
                            }
                            else
                            {
                                // A donor already under attack sends at most half its spare
                                // defense in units: fullDefense 30 with coefficient 1.5 gives 20
                                // spare units, so at most 10 are sent.
                                float freeDefenseForUnit = (x.fullDefense / sourceProtectValue);
                                data.count = Mathf.Min(data.count, (int)freeDefenseForUnit / 2);
                            }
                        }
                        data.damageOnRoute = route != null ? GetTowersDamageOnRoute(route, data.count, player, towersDamage) : 0;
                        data.maxPotencialDamage = x.potencialDamageValueWithTime;
                        data.maxPotencialDefense = x.potencialDefenseValueWithTime;
                        data.minTimeToEnemies = x.minTimeToEnemies;
                        data.minTimeToAllies = x.minTimeToAllies;
                        data.route = route;
                        // Keeps, per key, the largest tower damage seen across this target's
                        // candidate routes.
                        foreach (var kvp in towersDamage)
                        {
                            int value = 0;
                            if (!maxTowersDamage.TryGetValue(kvp.Key, out value))
                            {
                                value = kvp.Value;
                            }
                            else
                            {
                                value = Mathf.Max(kvp.Value, value);
                            }
                            maxTowersDamage[kvp.Key] = value;
                        }
                        return data;
                    })
                    .Where(x => x.route != null && x.count >= AParam.minCountPerBuilding && x.count >= x.source.baseModule.value * AParam.minPercentToAction / 100)
                    .OrderByDescending(x => x.minTimeToEnemies).ToList();
                    // Caps the number of donors per attack.
                    if (AParam.maxBuildingsForAction > 0 && datas.Count > 0)
                    {
                        datas = datas.GetRange(0, Mathf.Min(datas.Count, AParam.maxBuildingsForAction));
                    }
                }
                else
                {
                    // Listed objective sources send all their free units with no suitability
                    // filter or minimum checks, and a null route is allowed.
                    datas = clusterPoints.Where(x => objectiveSources.Contains(x.point.index) == true).Select(x =>
                    {
                        MoveUnitsData data = new MoveUnitsData();
                        bool isMirror = false;
                        BishopRouteModule.Route route = Battle.current.routes.FindUnlocked(target.point, x.point, out isMirror);
                        data.length = route != null ? route.GetAILength() : Mathf.Infinity;
                        data.source = x.point;
                        data.target = target.point;
                        data.timeToIncome = data.length / unitsSpeed;
                        data.count = (int)(x.realValue - x.reservedCount);
                        data.damageOnRoute = route != null ? GetTowersDamageOnRoute(route, data.count, player, towersDamage) : 0;
                        data.maxPotencialDamage = x.potencialDamageValueWithTime;
                        data.maxPotencialDefense = x.potencialDefenseValueWithTime;
                        data.minTimeToEnemies = x.minTimeToEnemies;
                        data.minTimeToAllies = x.minTimeToAllies;
                        data.route = route;
                        return data;
                    }).ToList();
                }

                if (datas.Count == 0) continue;

                // Unless every unit is meant to go, the minimum force is computed as defense to
                // beat plus losses, and the donor list is cut at that point.
                if (useAllUnitsForAttack == false)
                {
                    // Total expected tower losses. The running force below starts at minus these
                    // losses times damage, so the losses have to be covered first.
                    int minCount = datas.Sum(x => x.damageOnRoute);
                    float minTime = datas.Max(x => x.timeToIncome);
                    // Target growth until the slowest donor arrives plus one more attack period.
                    // Growth is capped at the House limit unless the target is neutral.
                    float increaseUnitsCount = GetUnitsIncreaseCount(target.point, minTime + attackTimer, target.point.GetOwner() == neutral);
                    increaseUnitsCount = Mathf.Lerp(increaseUnitsCount, 0, aiError);

                    float protectValue = target.point.baseModule.GetFullDefenseCoefficient();
                    float needBeatCount1 = target.fullDefense + increaseUnitsCount * protectValue;
                    // Time for the attacking column to pass the target, in rows of 8 units. A need
                    // of 80 with myDamage 1 gives 10 rows; with rowsOffset 5 and speed 25 that is
                    // 10 * 5 / 25 = 2 seconds.
                    float toTargetSecTime = Mathf.Ceil(needBeatCount1 / myDamage / 8);
                    toTargetSecTime *= Battle.current.parameters.units.rowsOffset;
                    toTargetSecTime /= unitsSpeed;

                    // Growth during that pass is added without the House limit.
                    float increaseUnitsCountInTargetTime = GetUnitsIncreaseCount(target.point, toTargetSecTime, false) * protectValue;
                    needBeatCount1 += increaseUnitsCountInTargetTime;

                    // Help for the target counts only when its allies could arrive no later than
                    // its enemies.
                    if (target.minTimeToAllies <= target.minTimeToEnemies)
                    {
                        needBeatCount1 += target.potencialDefenseValueWithTime;
                    }

                    float currentDefenceCount = -(minCount * myDamage);
                    float moraleDefense = CalcAdditionalDefenseByMorale(target, currentDefenceCount);
                    moraleDefense = Mathf.Lerp(moraleDefense, 0, aiError);
                    needBeatCount1 += moraleDefense;

                    int index = 0;
                    needBeatCount1 += aiComplexityInfo.additionalAttackCount * protectValue;
                    for (int w = 0; w < datas.Count; w++)
                    {
                        MoveUnitsData data = datas[w];
                        currentDefenceCount += myDamage * data.count;

                        if (currentDefenceCount >= needBeatCount1)
                        {
                            MoveUnitsData correctData = datas[w];
                            // Trims the surplus but keeps one unit above the exact need. With need
                            // 100, myDamage 2 and a running force of 110, the surplus is 5 units,
                            // so the count drops by 4. The count is then raised back to the
                            // minimums.
                            correctData.count -= (int)((currentDefenceCount - needBeatCount1) / myDamage) - 1;
                            correctData.count = Mathf.Max(correctData.count, (int)(correctData.source.baseModule.value * AParam.minPercentToAction / 100));
                            correctData.count = Mathf.Max(correctData.count, AParam.minCountPerBuilding);
                            index = w + 1;
                            break;
                        }
                    }
                    // For objective targets, an attack that falls short still goes out with every
                    // listed donor.
                    if (currentDefenceCount < needBeatCount1 && objectiveTargets != null && objectiveTargets.Length > 0)
                    {
                        index = datas.Count;
                    }
                    // No donor reached the need, so this target is dropped.
                    if (index == 0) continue;
                    datas = datas.GetRange(0, index);
                }

                cachedData.Add(datas);
            }

            if (cachedData.Count != 0)
            {
                // Ranks candidate attacks by short routes and small share of the army, lowest
                // first. An average length of 500 out of 2000 gives 0.25. Sending 30 of 120 units
                // gives 0.25. The score is 0.0625.
                cachedData = cachedData.OrderBy(x =>
                {
                    float averageRouteLengthForData = x.Average(y => y.length);
                    int count = x.Sum(y => y.count);
                    count = Mathf.Max(count, 1);
                    float lengthValue = averageRouteLengthForData / maxRouteLenght;
                    float countValue = (float)count / (float)player.currentUnitsCount;
                    return lengthValue * countValue;
                }).ToList();
                for (int q = 0; q < cachedData.Count; q++)
                {
                    List<MoveUnitsData> datas = cachedData[q];
                    if (datas.Count == 0) continue;
                    // Each list holds one target, stored on every entry in both donor branches.
                    bool success = taskQueue.AddTask(datas, datas[0].target, TaskBase.TaskType.Attack) != null;
                    if (!success) continue;
                    myAttacksCount++;
                    hasTask = true;
                    // Stops queuing once the limit on active attacks is reached.
                    if (!isAttackCountValid) break;
                }
            }
            // After a successful attack, the cluster's remaining units are rebalanced right away.
            if (hasTask) DoSupport();
            return hasTask;
        }

        /// <summary>
        /// Projects target protection after morale changes that this attack's damage would cause.
        /// Morale points are shifted for the target owner and this player, clamped to the morale
        /// range, and turned into coefficients. Current protection is then scaled by the defense
        /// and attack coefficient ratios. With protection 40, defense 1.5 against 1.2 projected,
        /// and attack 1 against 1.25 projected, the result is 40 * 1.25 * 0.8 = 40.
        /// </summary>
        private float CalcAdditionalDefenseByMorale(PointData pointData, float incomeDamage)
        {
            // Morale does not count when the battle disables it or the target is neutral.
            if (Battle.current.ContainsFlag(BattleFlags.NoMorale)) return 0;
            Player owner = pointData.point.GetOwner();
            if (owner == Battle.current.players.neutral) return 0;

            BattleParametersInfo.Morale morale = Battle.current.parameters.morale;
            float unitsToPoints = morale.unitsToPointsCoefficient;

            float unitsToLoss = incomeDamage / pointData.point.baseModule.GetFullDefenseCoefficient();
            float loss = unitsToPoints * unitsToLoss;

            float unitsToGain = incomeDamage / player.GetDamageCoefficient(); //answered damage
            float gain = unitsToGain * unitsToPoints;

            float pointOwnerFuturePoints = owner.moralePoints + loss;
            float meFuturePoints = player.moralePoints - gain;

            pointOwnerFuturePoints = Mathf.Clamp(pointOwnerFuturePoints, morale.minValue, morale.maxValue);
            meFuturePoints = Mathf.Clamp(meFuturePoints, morale.minValue, morale.maxValue);

            float defenseCoefUsingMorale = pointData.point.baseModule.GetFullDefenseCoefficientForMorale(pointOwnerFuturePoints);
            float attackCoefUsingMorale = player.CalcAttackPercent(meFuturePoints);

            float defenseCoef = pointData.point.baseModule.GetFullDefenseCoefficient();
            float attackCoef = player.damagePercent;

            float currentProtection = pointData.incomeDefense + pointData.protectionValue;

            float pointProtectionFuture = currentProtection * defenseCoef / defenseCoefUsingMorale;
            pointProtectionFuture *= attackCoef / attackCoefUsingMorale;
            pointProtectionFuture = Mathf.Max(0, pointProtectionFuture);

            return pointProtectionFuture;
        }

        /// <summary>
        /// Expected new units at a House after the given time; other point types never grow here.
        /// Example: coefficient 1, production speed 1, time 10 and increaseTime 2 give 5 units.
        /// </summary>
        private float GetUnitsIncreaseCount(PointInfo point, float time, bool useLimit = true)
        {
            if (point.baseModule.type != PointInfo.Type.House) return 0;
            int max = point.GetMaxValue();
            int houseValue = (int)point.baseModule.value;

            // With the limit on, a House already at or above its maximum grows by 0. A zero
            // maximum always gives 0.
            if (max == 0 || max <= houseValue && useLimit != false) return 0;
            float increaseTime = point.baseModule.buildingInfo.parameters.increaseTime;
            if (increaseTime <= 0)
            {
                return 0;
            }

            float increaseUnitsCount = aiComplexityInfo.increaseUnitsCoefficient * point.houseModule.values.productionSpeedCoefficient * time / increaseTime;
            if (!useLimit) return increaseUnitsCount;

            Player owner = point.GetOwner();
            // Capped by both the House's free room and the owner's free unit capacity, so growth
            // cannot exceed what either allows.
            float limit = Mathf.Min(max - houseValue, owner.GetUnitsMaxCount() - owner.currentUnitsCount);
            limit = Mathf.Max(limit, 0);

            increaseUnitsCount = Mathf.Clamp(increaseUnitsCount, 0, limit);
            return increaseUnitsCount;
        }

        /// <summary>
        /// Considers own points without incoming damage and with positive fullDefense. It performs
        /// at most one upgrade per call and returns true only when one is started.
        /// </summary>
        private bool DoUpgrade()
        {
            if (!enableUpgrade) return false;

            List<PointData> canUpgradePoint = myPoints.Where(x => x.incomeDamage <= 0).ToList();

            bool hasTask = false;

            // The setting is a set of type bits; a nonzero bitwise AND means that target type is
            // forbidden.
            bool denitedToConvertToHouse = (aiComplexityInfo.denitedToConvertPointTypes & PointInfo.Type.House) != 0;
            bool denitedToConvertToTower = (aiComplexityInfo.denitedToConvertPointTypes & PointInfo.Type.Tower) != 0;

            for (int q = 0; q < canUpgradePoint.Count; q++)
            {
                PointData data = canUpgradePoint[q];
                if (data.fullDefense <= 0) continue;

                float value = 2;
                BuildingInfo oldInfo = data.point.baseModule.buildingInfo;
                BuildingInfo nextLevelInfo = GetBuildingInfo(data.point.baseModule.type, oldInfo.parameters.level + 1);
                // Skips points with no next level, or whose units do not exceed the next level's
                // cost.
                if (nextLevelInfo == null || data.realValue <= nextLevelInfo.GetBuildingCost()) continue;

                // Ratio of post-upgrade defense to potential threat. With help 20, realValue 50,
                // cost 30, coefficient 1.5, no incoming damage and threat 40, it is (20 + 30) / 40
                // = 1.25, which passes the 1.2 bar. Without threat the ratio is 100.
                value = data.potencialIncomeDamage > 0 ? (data.potencialIncomeDefense + (data.realValue - nextLevelInfo.GetBuildingCost()) * data.point.baseModule.GetFullDefenseCoefficient() - data.incomeDamage) / data.potencialIncomeDamage : 100;
                if (value <= 1.2f) continue;
                switch (data.point.baseModule.type)
                {
                    case PointInfo.Type.House:
                        BuildingInfo nextLevel = GetBuildingInfo(PointInfo.Type.House, oldInfo.parameters.level + 1);
                        if (nextLevel == null) continue;
                        if (data.potencialDefenseValueWithTime < data.potencialDamageValueWithTime) continue;
                        // Cost passed to CanUpgradeTo includes reserved units, so promised units
                        // are never spent on the upgrade.
                        if (!denitedToConvertToHouse && data.point.baseModule.CanUpgradeTo(nextLevel, nextLevel.GetBuildingCost() + data.reservedCount, true))
                        {
                            data.point.baseModule.UpgradeTo(nextLevel, player, true);
                            return true;
                        }
                        break;
                    case PointInfo.Type.Tower:
                        // A tower whose ratio reaches 2 is converted to a level 1 House when
                        // conversion is allowed. Otherwise it moves to the next tower level if
                        // tower conversion is not forbidden.
                        if (!aiComplexityInfo.disablePointsConvertation && !denitedToConvertToHouse && value >= 2)
                        {
                            BuildingInfo houseInfo1 = GetBuildingInfo(PointInfo.Type.House, 1); //конвертация вверхуровеневых башен
                            if (houseInfo1 != null && data.point.baseModule.CanUpgradeTo(houseInfo1, houseInfo1.GetBuildingCost() + data.reservedCount, true))
                            {
                                data.point.baseModule.UpgradeTo(houseInfo1, player, true);
                                return true;
                            }
                        }
                        else if (!denitedToConvertToTower)
                        {
                            BuildingInfo nextLevel2 = GetBuildingInfo(PointInfo.Type.Tower, oldInfo.parameters.level + 1);
                            if (nextLevel2 != null && data.point.baseModule.CanUpgradeTo(nextLevel2, nextLevel2.GetBuildingCost() + data.reservedCount, true))
                            {
                                data.point.baseModule.UpgradeTo(nextLevel2, player, true);
                                return true;
                            }
                        }
                        break;
                }
            }
            return hasTask;
        }

        /// <summary>
        /// Picks the other point with the shortest unlocked route from this one, with an optional
        /// filter. Returns null when none is reachable.
        /// </summary>
        public static PointInfo GetNearestPoint(PointInfo point, Func<PointInfo, bool> predicate = null)
        {
            BishopRouteModule routes = Battle.current.routes;
            List<PointInfo> points = Battle.current.gameplay.points;
            PointInfo nearestPointInfo = null;
            float nearestPointLength = Mathf.Infinity;
            for (int q = 0; q < points.Count; q++)
            {
                PointInfo otherPoint = points[q];
                if (otherPoint == point) continue;
                if (predicate != null && !predicate.Invoke(otherPoint)) continue;

                bool isMirror;
                BishopRouteModule.Route route = routes.FindUnlocked(point, otherPoint, out isMirror);
                if (route == null) continue;
                if (nearestPointLength > route.GetAILength())
                {
                    nearestPointLength = route.GetAILength();
                    nearestPointInfo = otherPoint;
                }
            }

            return nearestPointInfo;
        }

        /// <summary>
        /// Shortest unlocked route length to any other gameplay point; PositiveInfinity when none
        /// exists.
        /// </summary>
        public static float GetDistanceToNearestPoint(PointInfo point)
        {
            BishopRouteModule routes = Battle.current.routes;
            List<PointInfo> points = Battle.current.gameplay.points;

            float nearestPointLength = float.PositiveInfinity;
            for (int q = 0; q < points.Count; q++)
            {
                PointInfo otherPoint = points[q];
                if (otherPoint == point) continue;
                bool isMirror;
                BishopRouteModule.Route route = routes.FindUnlocked(point, otherPoint, out isMirror);
                if (route == null) continue;
                nearestPointLength = Mathf.Min(nearestPointLength, route.GetAILength());
            }
            return nearestPointLength;
        }

        /// <summary>
        /// Averages route lengths only to scanned points that pass the filter and are reachable, so
        /// ignored points never count. Returns Infinity when none qualify.
        /// </summary>
        public float GetAverageLength(PointInfo pointInfo, Func<PointData, bool> predicate = null)
        {
            List<PointData> points = pointsData;
            float averageLength = 0;
            int counter = 0;

            BishopRouteModule routes = Battle.current.routes;
            for (int q = 0; q < points.Count; q++)
            {
                PointData point = points[q];
                if (point.point == pointInfo) continue;
                if (predicate != null && !predicate.Invoke(point)) continue;
                bool isMirror;
                BishopRouteModule.Route route = routes.FindUnlocked(pointInfo, point.point, out isMirror);
                if (route == null) continue;
                averageLength += route.GetAILength();
                counter++;
            }
            if (counter == 0) return Mathf.Infinity;
            return averageLength / counter;
        }

        /// <summary>
        /// Walks destinations from nearest to farthest in time and adds weighted usable force for
        /// each one that would attack this point. For a neutral target these are this player's
        /// allies; otherwise they are anyone not allied with the owner. The weight is (first time /
        /// this time)^5: 10 s against 20 s gives 0.03125, so distant sources matter little. The
        /// first key sets the base even when its point is skipped.
        /// </summary>
        private float GetAverageDamageToPoint(PointData targetPoint, out float minTimeToEnemies)
        {
            minTimeToEnemies = 0;
            SortedDictionary<float, PointData> timings;
            if (!timingMap.TryGetValue(targetPoint, out timings) || timings.Count == 0) return 0;

            Player neutral = Battle.current.players.neutral;
            float damage = 0;
            Player dataOwner = targetPoint.point.GetOwner();
            float prevTime1 = 0;
            foreach (KeyValuePair<float, PointData> kvp in timings)
            {
                float time = kvp.Key;
                if (prevTime1 <= 0) prevTime1 = time;
                PointData targetTiming = kvp.Value;
                Player owner = targetTiming.point.GetOwner();
                if (owner == neutral) continue;
                bool isInAlliance = false;
                if (dataOwner == neutral)
                {
                    isInAlliance = InAlliance(owner, player) == true;
                }
                else
                {
                    isInAlliance = !InAlliance(owner, dataOwner);
                }

                if (!isInAlliance) continue;

                if (minTimeToEnemies <= 0) minTimeToEnemies = time;

                float percent = prevTime1 / time;
                percent = percent * percent * percent * percent * percent;

                // Source units minus those needed against its own incoming damage, then minus
                // tower losses on the route here, converted to damage with the source owner's
                // coefficient.
                float timingValue = targetTiming.realValue - targetTiming.incomeDamage / targetTiming.point.baseModule.GetFullDefenseCoefficient();
                timingValue = Mathf.Max(timingValue, 0);
                if (timingValue > 0)
                {
                    timingValue -= GetTowersDamageOnRoute(targetTiming.point, targetPoint.point, (int)timingValue, owner);
                }
                timingValue = Mathf.Max(timingValue, 0);

                timingValue *= owner.GetDamageCoefficient();

                damage += percent * timingValue;
            }
            return damage;
        }

        /// <summary>
        /// Mirrors GetAverageDamageToPoint for helpers. For a neutral target these are points not
        /// allied with this player; otherwise they are the owner's allies. It uses the helper's raw
        /// building value, divides its incoming damage by this target's coefficient, and multiplies
        /// the weighted sum by that coefficient at the end.
        /// </summary>
        private float GetAverageDefenseToPoint(PointData targetPoint, out float minTimeToAllies)
        {
            minTimeToAllies = 0;
            SortedDictionary<float, PointData> timings;
            if (!timingMap.TryGetValue(targetPoint, out timings) || timings.Count == 0) return 0;

            Player neutral = Battle.current.players.neutral;
            float defense = 0;
            Player dataOwner = targetPoint.point.GetOwner();
            float prevTime1 = 0;
            float pointCoefficient = targetPoint.point.baseModule.GetFullDefenseCoefficient();
            foreach (KeyValuePair<float, PointData> kvp in timings)
            {
                float time = kvp.Key;
                if (prevTime1 <= 0) prevTime1 = time;
                PointData targetTiming = kvp.Value;
                Player owner = targetTiming.point.GetOwner();
                if (owner == neutral) continue;
                bool isInAlliance = false;
                if (dataOwner == neutral)
                {
                    isInAlliance = InAlliance(owner, player) == false;
                }
                else
                {
                    isInAlliance = InAlliance(owner, dataOwner) == true;
                }

                if (!isInAlliance) continue;

                if (minTimeToAllies <= 0) minTimeToAllies = time;

                float percent = prevTime1 / time;
                percent = percent * percent * percent * percent * percent;

                float timingValue = targetTiming.point.baseModule.value - targetTiming.incomeDamage / pointCoefficient;
                timingValue = Mathf.Max(timingValue, 0);
                if (timingValue > 0)
                {
                    timingValue -= GetTowersDamageOnRoute(targetTiming.point, targetPoint.point, (int)timingValue, owner);
                }
                timingValue = Mathf.Max(timingValue, 0);

                defense += percent * timingValue;
            }
            defense *= pointCoefficient;
            return defense;
        }
    }
}

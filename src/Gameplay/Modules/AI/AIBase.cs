/*
 * Runs the shared part of a bot player during a battle. The constructor marks the player as a bot
 * and sets up a snapshot of the points, the complexity settings, a map state, an opening-play
 * helper and a skill helper. AdvanceTick then drives these each frame. Most queries forward to
 * Battle.current (gameplay, units, routes, players), so they need a current battle. GetNeedCount,
 * CalculateNeedCount and GetTowersDamageOnRoute together estimate how many units a source must
 * send to take a target, allowing for route length, growth during travel and hostile tower damage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ME;
using BRINOLIO.Database;
using BRINOLIO.Gameplay.Modules.AI.Skills;
using BRINOLIO.Gameplay.Modules.Gameplay;
using static BRINOLIO.Gameplay.Modules.Routes.Module;
using BRINOLIO.Gameplay.Modules.Units;
using BRINOLIO.Gameplay.Modules.AI.Impl.AI6;

namespace BRINOLIO.Gameplay.Modules.AI
{
    [Serializable]
    public class AIBase
    {
        public static bool isAllBotsDisabled;

        [NonSerialized]
        [HideInInspector]
        protected readonly Module module;
        [NonSerialized]
        [HideInInspector]
        protected readonly Player player;
        [NonSerialized]
        [HideInInspector]
        protected readonly Algorithm algorithm;
        [NonSerialized]
        protected readonly int pointsCount;
        [NonSerialized]
        [HideInInspector]
        protected readonly List<PointInfo> points;

        /// <summary>
        /// Read from Battle.current on every access; the battle passed to the constructor is not
        /// stored.
        /// </summary>
        private Battle battle { get { return Battle.current; } }
        /// <summary>
        /// -1 means no objective count is set; Reset and ResetObjectives restore it.
        /// </summary>
        protected int objectiveCount = -1;
        /// <summary>
        /// Null means no objective sources. The setter also stores null for empty input.
        /// </summary>
        protected int[] objectiveSources;
        protected int[] objectiveTargets;
        public bool enableAttack = true;
        public bool enableRelocation = true;
        public bool enableDefense = true;
        public bool enableUpgrade = true;
        public bool useAllUnitsForAttack;
        public bool enableAttackTesting { get; protected set; }
        /// <summary>
        /// Null means no ignored points; SetBotIgnorePoints stores null for null or empty input.
        /// </summary>
        protected int[] ignorePoints;
        /// <summary>
        /// Seconds left until the next mapState refresh in AdvanceTick.
        /// </summary>
        protected float timeout;

        public readonly AI6MapState mapState;
        public bool isDisabled;

        [NonSerialized]
        public readonly DebutPlayer debutPlayer;
        
        #region skills

        protected readonly AISkillAssistant skillAssistant;

        #endregion

        #region complexity

        protected readonly AIComplexityInfo baseComplexity;

        #endregion

        public AIBase (Module module, Battle battle, Player player, Algorithm algorithm)
        {
            WeakReferenceInfo.Register (this);
            this.module = module;
            this.player = player;
            this.algorithm = algorithm;
            // Set on the shared Player object, so the bot flag stays on the player even after this
            // instance goes away.
            this.player.isBot = true;
            pointsCount = GetPointsCount ();
            points = GetPoints ();
            debutPlayer = new DebutPlayer (this);
            baseComplexity = player.aiComplexityInfo;
            mapState = new AI6MapState (this.player);
            // 1 + 2·r, so an r from 0 to 1 gives a first delay of 1 to 3 seconds.
            timeout = 1f + 2f * Random.GetFloat (0f, 1f);
            skillAssistant = new AISkillAssistant (this);
        }

        public int GetTargetCount (PointInfo target, out PointInfo source)
        {
            return battle.units.GetTargetCount (target, out source);
        }

        public bool HasNotClosedGroupFrom (PointInfo source)
        {
            return battle.units.HasNotClosedGroupFrom (source);
        }

        public BuildingInfo GetBuildingInfo (PointInfo.Type type, int level)
        {
            return player.race.GetBuildingInfo (player.heroInfo, player.skinIndex, player.info.color, type, level);
        }

        public AIHeatmap GetUnitsHeatmap ()
        {
            return module.unitsHeatmap;
        }

        /// <summary>
        /// Scales CalculateNeedCount by 1 to 1.5 for route length against module.maxDistance, then
        /// adds the growth the target gains while the group travels. Returns 0 when no route links
        /// the points. Example: route 500, maxDistance 1000 gives 1.25; speed 50 gives 10 s of
        /// travel; increaseTime 2 gives 5, clamped to the free room 10 − floor(7.3) = 3; a base
        /// need of 8 gives ceil(8·1.25 + 3) = 13.
        /// </summary>
        public int GetNeedCount (PointInfo source, PointInfo target)
        {
            float speed = source.GetOwner ().GetUnitsSpeed (false);

            float increaseTime = target.baseModule.buildingInfo.parameters.increaseTime;
            // Guards the division in timeCoefficient against zero or negative growth times.
            if (increaseTime <= 0f)
                increaseTime = 1f;

            bool reversed;
            Route route = battle.routes.Find (source, target, out reversed);
            if (route == null)
                return 0;

            float routeLength = route.spline.length;
            float routeLengthCoefficient = 1 + (routeLength / module.maxDistance) * 0.50f;
            float timeCoefficient = increaseTime <= 0f ? 0f : (routeLength / speed) / increaseTime;
            int maxValueDelta = target.GetMaxValue () - Mathf.FloorToInt (target.GetValue ());
            // When the target is already above its max value, the delta is negative and the growth
            // term is left unclamped.
            if (maxValueDelta >= 0)
                timeCoefficient = Mathf.Clamp (timeCoefficient, 0f, maxValueDelta);
            int needCount = Mathf.CeilToInt (CalculateNeedCount (source, target) * routeLengthCoefficient + timeCoefficient);
            return needCount;
        }

        /// <summary>
        /// Scales the target's value by the defender's shield coefficients and divides by the
        /// attacker's damage coefficient. It then adds hostile tower damage for that many units and
        /// scales by the defender's total units over the attacker's. Example: value 10, shield
        /// 1.2·1, damage 1.5 gives 8; towers deal 2, giving 10; 60 defending units against 30 gives
        /// 20. A neutral owner keeps the multiplier at 1.
        /// </summary>
        public float CalculateNeedCount (PointInfo source, PointInfo target)
        {
            float targetValue = target.GetValue ();

            float damageCoefficient = source.GetOwner ().GetDamageCoefficient ();
            float shieldCoefficient = target.GetOwner ().GetShieldCoefficient (null);

            float coefficient = shieldCoefficient * target.baseModule.buildingInfo.parameters.shieldCoefficient / damageCoefficient;
            float count = targetValue * coefficient;

            bool reversed;
            Route route = battle.routes.Find (source, target, out reversed);
            int towerDamage = GetTowersDamageOnRoute (route, Mathf.FloorToInt (count));
            count += towerDamage;

            float multiplier = target.GetOwner () != battle.players.neutral ? target.GetOwner ().GetUnitsCount () / (float)source.GetOwner ().GetUnitsCount () : 1;
            return count * multiplier;
        }

        /// <summary>
        /// Sums damage from every tower whose owner is not allied with this bot's player. With
        /// count ≤ 0 each tower reports its damage along the spline. Otherwise each tower reports
        /// the damage it deals to a group of count units. The owner argument only supplies the unit
        /// speed. When towerIndexes is given, it is cleared and then filled with tower index →
        /// damage for towers dealing more than 0.
        /// </summary>
        public int GetTowersDamageOnRoute (Route route, int count = 0, Player owner = null, Dictionary<int, int> towerIndexes = null)
        {
            if (towerIndexes != null)
                towerIndexes.Clear ();
            if (owner == null)
                owner = player;
            int damage = 0;
            float rowsOffset = battle.parameters.units.rowsOffset;
            List<PointInfo> towers = GetTowers ();
            int myCount = count;
            for (int i = 0; i < towers.Count; i++)
            {
                PointInfo tower = towers[i];
                if (!InAlliance (tower.GetOwner (), player))
                {
                    int towerDamage = 0;
                    if (count <= 0)
                        towerDamage = tower.towerModule.GetDamageBySpline (route, rowsOffset, owner.GetUnitsSpeed (false));
                    else if (myCount > 0)
                        towerDamage = tower.towerModule.GetUnitsDamageForSpline (myCount, route, rowsOffset, owner.GetUnitsSpeed (false));
                    damage += towerDamage;
                    if (towerDamage > 0 && towerIndexes != null)
                        towerIndexes[tower.index] = towerDamage;
                }
            }
            return Mathf.CeilToInt (damage);
        }

        /// <summary>
        /// Returns 0 when no route links source and target.
        /// </summary>
        public int GetTowersDamageOnRoute (PointInfo source, PointInfo target, int count = 0, Player owner = null)
        {
            if (owner == null)
                owner = player;
            bool r;
            Route route = battle.routes.Find (source, target, out r);
            if (route == null)
                return 0;

            return GetTowersDamageOnRoute (route, count, owner);
        }

        /// <summary>
        /// Takes the largest single-route damage, not the sum. Returns 0 for an empty sources list.
        /// </summary>
        public int GetMaxDamageOnRoute (IEnumerable<PointInfo> sources, PointInfo target, int count)
        {
            int damage = 0;

            foreach (var source in sources)
            {
                int d = GetTowersDamageOnRoute (source, target, count);
                damage = Mathf.Max (damage, d);
            }

            return damage;
        }

        public bool InAlliance (Player player, Player other)
        {
            return battle.players.InAlliance (player, other);
        }

        public bool IsAnyPoint (Func<PointInfo, bool> predicate)
        {
            return battle.gameplay.IsAnyPoint (predicate);
        }

        public List<PointInfo> GetTowers (Func<PointInfo, bool> predicate = null)
        {
            return battle.gameplay.GetTowers (predicate);
        }

        public List<PointInfo> GetPoints (Func<PointInfo, bool> predicate = null)
        {
            return battle.gameplay.GetFilteredPoints (predicate).ToList ();
        }

        /// <summary>
        /// Keeps only the points that share the highest botPriority. Example: priorities 3, 3, 1
        /// leave the first two.
        /// </summary>
        public List<PointInfo> GetPriorityPoints (Func<PointInfo, bool> predicate = null)
        {
            List<PointInfo> result = battle.gameplay.GetFilteredPoints (predicate).OrderByDescending (x => x.botPriority).ToList ();
            int count = result.Count;
            if (count == 0)
                return result;

            // Every point shares one priority, so the whole list is kept.
            if (result[0].botPriority == result[count - 1].botPriority)
                return result;

            for (int i = 0; i < count - 1; i++)
            {
                if (result[i].botPriority == result[i + 1].botPriority)
                    continue;

                // Cuts the list right after the last entry of the top priority.
                result.RemoveRange (i + 1, count - i - 1);
                break;
            }

            return result;
        }

        public int GetPointsCount (Func<PointInfo, bool> predicate = null)
        {
            return battle.gameplay.GetPointsCount (predicate);
        }

        /// <summary>
        /// Only the unit total is returned; the tower unit total is dropped.
        /// </summary>
        public int SumUnitsInPoints (Func<PointInfo, bool> predicate = null)
        {
            int units;
            int towerUnits;
            battle.gameplay.SumUnitsInPoints (out units, out towerUnits, predicate);
            return units;
        }

        /// <summary>
        /// Returns false while disabled or while the debut player reports that it took the tick. In
        /// both cases the timer and skills do not advance.
        /// </summary>
        public virtual bool AdvanceTick (float deltaTime)
        {
            if (isDisabled)
                return false;

            if (debutPlayer.AdvanceTick (deltaTime))
                return false;
        
            // Once the timer has run out, a fresh delay is drawn on the next tick. This way
            // mapState.Update runs on a single tick per period.
            if (timeout <= 0f)
                timeout = CalculateTimeout ();

            timeout -= deltaTime;
            if (timeout <= 0f)
                mapState.Update ();

            if (baseComplexity.useSkills)
                skillAssistant.AdvanceTick (deltaTime);
            
            return true;
        }

        /// <summary>
        /// Virtual, so derived bots can set their own refresh period.
        /// </summary>
        protected virtual float CalculateTimeout()
        {
            return 1f + 2f * Random.GetFloat (0f, 1f);
        }

        public Player GetOwner ()
        {
            return player;
        }

        public Algorithm GetAlgorithm ()
        {
            return algorithm;
        }

        /// <summary>
        /// Copies the array, so later edits by the caller do not reach the bot.
        /// </summary>
        public void SetObjectiveSources (int[] sourceIndexes)
        {
            objectiveSources = null;

            if (sourceIndexes == null || sourceIndexes.Length == 0)
                return;

            objectiveSources = new int[sourceIndexes.Length];
            Array.Copy (sourceIndexes, objectiveSources, sourceIndexes.Length);
        }

        public void SetObjectiveTargets (int[] targetIndexes)
        {
            objectiveTargets = null;

            if (targetIndexes == null || targetIndexes.Length == 0)
                return;

            objectiveTargets = new int[targetIndexes.Length];
            Array.Copy (targetIndexes, objectiveTargets, targetIndexes.Length);
        }

        public void SetObjectiveCount (int count)
        {
            objectiveCount = count;
        }

        public void SetBotIgnorePoints (int[] indexes)
        {
            ignorePoints = null;

            if (indexes == null || indexes.Length == 0)
                return;

            ignorePoints = new int[indexes.Length];
            Array.Copy (indexes, ignorePoints, indexes.Length);
        }

        /// <summary>
        /// Each flag clears only its own objective. Count goes back to -1 and the arrays go back to
        /// null.
        /// </summary>
        public void ResetObjectives (bool count, bool sources, bool targets, bool ignore)
        {
            if (count)
                objectiveCount = -1;

            if (sources)
                objectiveSources = null;

            if (targets)
                objectiveTargets = null;

            if (ignore)
                ignorePoints = null;
        }

        /// <summary>
        /// Clears every objective and the attack-test flag, resets the helpers and draws a new 1–3
        /// s delay. The enable flags and isDisabled are left unchanged.
        /// </summary>
        public virtual void Reset ()
        {
            objectiveSources = null;
            objectiveTargets = null;
            objectiveCount = -1;
            ignorePoints = null;
            enableAttackTesting = false;
            debutPlayer.Reset ();
            skillAssistant.Reset ();
            timeout = 1f + 2f * Random.GetFloat (0f, 1f);
        }

        public void SetAttackTestFlag (bool enableAttackTesting)
        {
            this.enableAttackTesting = enableAttackTesting;
        }

        /// <summary>
        /// Slots 0–3 map to durations 1–4 in the complexity info; any other index gives 0.
        /// </summary>
        public float GetSkillSlotAwaitDuration(int slotIndex)
        {
            switch (slotIndex)
            {
                case 0: return baseComplexity.skillSlotAwaitDuration1;
                case 1: return baseComplexity.skillSlotAwaitDuration2;
                case 2: return baseComplexity.skillSlotAwaitDuration3;
                case 3: return baseComplexity.skillSlotAwaitDuration4;
                default: return 0f;
            }
        }

        /// <summary>
        /// Empties the point list built in the constructor; pointsCount is left unchanged.
        /// </summary>
        public virtual void OnUnload ()
        {
            points.Clear ();
        }
    }
}

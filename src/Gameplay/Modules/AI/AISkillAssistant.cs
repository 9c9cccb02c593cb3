/*
 * Gives a bot one decision-making helper per skill slot and steps all of them on each game tick.
 * AISkillAssistant reads the owner's equipped skills from the battle. It builds a helper for each
 * slot whose bot skill type has a constructor in its factory table, then forwards tick calls to
 * those helpers. AISkillAssistantBase takes its area range and duration from the skill data and
 * runs a per-slot wait timer that gates casting on energy and cooldown. Each subclass decides in
 * TryToUseSkill whether and where to cast, and casts through UseSkill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.EnergySkills;
using BRINOLIO.Database.EnergySkills.Conditions;
using BRINOLIO.Database.EnergySkills.Filters;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Gameplay.Modules.AI.Skills;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Gameplay.Modules.AI
{
    public class AISkillAssistant
    {
        /// <summary>
        /// Matched against SkillData.botSkill to choose which helper class handles a slot; a value
        /// with no factory entry gets no helper.
        /// </summary>
        public enum SkillType
        {
            None,
            AverageMorale,
            BreakAllMagic,
            Downgrade,
            FireRing,
            FogOfWar,
            Freeze,
            Hypnosis,
            IgnoreDefence,
            IllusionWave,
            IncreaseDefence,
            IncreaseMorale,
            IncreaseProductionX2,
            IncreaseUnitsSpeed,
            Invisibility,
            Landing,
            Lock,
            Plague,
            Rage,
            Reverse,
            Sabotage,
            Shield,
            Spy,
            Teleport,
            WarChains,
            BetrayalGarden,
            GoHome,
            Victim,
            Panic,
            Reaver,
            Invulnerability,
            Slowdown,
            BetrayalGarden2,
            Resurrection,
            FlyingWave,
            ChargeUnits,
            ChargeTowers,
            Silence,
            CastTower,
            Bomb,
            Explosion,
            Blast,
            ShortWay,
            ChainLightning,
            IncreaseSpeedArea,
            FreezeMoral,
            StealSkill,
            Magnet,
            Disarm,
            ThrowBack,
            Amulet,
            CloseRows,
            Revenge,
            Swap,
            Defector,
            Chicken,
            FreezeMorale,
            Exploring,
            EvilSouls,
        }

        /// <summary>
        /// Read from SkillData.affectType to tell whether an active effect helps or harms the side
        /// it sits on; None is ignored when effects are counted.
        /// </summary>
        public enum AffectType
        {
            None,
            Positive,
            Negative
        }

        public readonly AIBase ai;
        /// <summary>
        /// Maps each supported skill type to a constructor taking the bot, the skill data and its
        /// slot index. None maps to a lambda returning null, so such slots are skipped the same way
        /// as types absent from the table.
        /// </summary>
        readonly Dictionary<SkillType, Func<AIBase, SkillData, int, AISkillAssistantBase>> assistantFactory = new Dictionary<SkillType, Func<AIBase, SkillData, int, AISkillAssistantBase>>
        {
            {SkillType.None                  , (bot, skill, slot) => null},
            {SkillType.AverageMorale         , (bot, skill, slot) => new AISkillAverageMorale(bot, skill, slot)},
            {SkillType.BreakAllMagic         , (bot, skill, slot) => new AISkillBreakAllMagic(bot, skill, slot)},
            {SkillType.Downgrade             , (bot, skill, slot) => new AISkillDowngrade(bot, skill, slot)},
            {SkillType.FireRing              , (bot, skill, slot) => new AISkillFireRing(bot, skill, slot)},
            {SkillType.FogOfWar              , (bot, skill, slot) => new AISkillFogOfWar(bot, skill, slot)},
            {SkillType.Freeze                , (bot, skill, slot) => new AISkillFreeze(bot, skill, slot)},
            {SkillType.Hypnosis              , (bot, skill, slot) => new AISkillHypnosis(bot, skill, slot)},
            {SkillType.IgnoreDefence         , (bot, skill, slot) => new AISkillIgnoreDefense(bot, skill, slot)},
            {SkillType.IllusionWave          , (bot, skill, slot) => new AISkillIllusionWave(bot, skill, slot)},
            {SkillType.IncreaseDefence       , (bot, skill, slot) => new AISkillIncreaseDefence(bot, skill, slot)},
            {SkillType.IncreaseMorale        , (bot, skill, slot) => new AISkillIncreaseMorale(bot, skill, slot)},
            {SkillType.IncreaseProductionX2  , (bot, skill, slot) => new AISkillIncreaseProductionX2(bot, skill, slot)},
            {SkillType.IncreaseUnitsSpeed    , (bot, skill, slot) => new AISkillIncreaseUnitsSpeed(bot, skill, slot)},
            {SkillType.Invisibility          , (bot, skill, slot) => new AISkillInvisibility(bot, skill, slot)},
            {SkillType.Landing               , (bot, skill, slot) => new AISkillLanding(bot, skill, slot)},
            {SkillType.Lock                  , (bot, skill, slot) => new AISkillLock(bot, skill, slot)},
            {SkillType.Plague                , (bot, skill, slot) => new AISkillPlague(bot, skill, slot)},
            {SkillType.Rage                  , (bot, skill, slot) => new AISkillRage(bot, skill, slot)},
            {SkillType.Reverse               , (bot, skill, slot) => new AISkillReverse(bot, skill, slot)},
            {SkillType.Sabotage              , (bot, skill, slot) => new AISkillSabotage(bot, skill, slot)},
            {SkillType.Shield                , (bot, skill, slot) => new AISkillShield(bot, skill, slot)},
            {SkillType.Spy                   , (bot, skill, slot) => new AISkillSpy(bot, skill, slot)},
            {SkillType.Teleport              , (bot, skill, slot) => new AISkillTeleport(bot, skill, slot)},
            {SkillType.WarChains             , (bot, skill, slot) => new AISkillWarChains(bot, skill, slot)},
            {SkillType.GoHome                , (bot, skill, slot) => new AISkillGoHome(bot, skill, slot)},
            {SkillType.Victim                , (bot, skill, slot) => new AISkillVictim(bot, skill, slot)},
            {SkillType.Panic                 , (bot, skill, slot) => new AISkillPanic(bot, skill, slot)},
            {SkillType.Reaver                , (bot, skill, slot) => new AISkillReaver(bot, skill, slot)},
            {SkillType.Invulnerability       , (bot, skill, slot) => new AISkillInvulnerability(bot, skill, slot)},
            {SkillType.Slowdown              , (bot, skill, slot) => new AISkillSlowdown(bot, skill, slot)},
            {SkillType.BetrayalGarden2       , (bot, skill, slot) => new AISkillsBetrayalGarden2(bot, skill, slot)},
        };
        /// <summary>
        /// Helpers in slot order; slots without a helper leave no gap, so a list index can differ
        /// from the helper's slotIndex.
        /// </summary>
        readonly List<AISkillAssistantBase> skillAssistants = new List<AISkillAssistantBase>();

        public AISkillAssistant(AIBase ai)
        {
            this.ai = ai;
            Reset();
        }

        /// <summary>
        /// Rebuilds the helpers from the owner's current skill loadout; with no skill entry for the
        /// owner the list stays empty and the bot never casts.
        /// </summary>
        public void Reset()
        {
            skillAssistants.Clear();

            SkillsModule.SkillItem skillItem;
            if (!Battle.current.skills.items.TryGetValue(ai.GetOwner(), out skillItem))
            {
                return;
            }

            // Passing the loop index as the slot lets each helper look up that slot's own wait
            // duration later.
            for (int i = 0; i < skillItem.skillItems.Count; i++)
            {
                SkillData skillData = skillItem.skillItems[i].skillData;
                AISkillAssistantBase skillAssistant = CreateSkillAssistant(skillData, i);
                if (skillAssistant == null)
                {
                    continue;
                }
                this.skillAssistants.Add(skillAssistant);
            }
        }

        AISkillAssistantBase CreateSkillAssistant(SkillData skillData, int slot)
        {
            Func<AIBase, SkillData, int, AISkillAssistantBase> factory;
            // Unknown types fall through to null, which Reset filters out.
            return assistantFactory.TryGetValue(skillData.botSkill, out factory) ? factory(this.ai, skillData, slot) : null;
        }

        /// <summary>
        /// Runs every helper's AdvancedUpdate before any helper's AdvanceTick, so per-frame
        /// bookkeeping is done before casting decisions in the same tick.
        /// </summary>
        public void AdvanceTick(float deltaTime)
        {
            Player player = ai.GetOwner();
            // A dead owner or one with no units does no skill work, and the wait timers are not
            // advanced either.
            if (player.dead || !player.hasAnyUnits)
            {
                return;
            }
            for (int i = skillAssistants.Count - 1; i >= 0; i--)
            {
                skillAssistants[i].AdvancedUpdate(deltaTime);
            }
            for (int i = this.skillAssistants.Count - 1; i >= 0; i--)
            {
                this.skillAssistants[i].AdvanceTick(deltaTime);
            }
        }
    }

    /// <summary>
    /// Base for the per-skill helpers. It owns the countdown between cast attempts and derives
    /// range and duration from the skill's energy-spending elements.
    /// </summary>
    public abstract class AISkillAssistantBase
    {
        public readonly AIBase ai;
        public readonly SkillData skillData;

        /// <summary>
        /// Seconds left before the next cast attempt; it is held at zero while attempts keep
        /// failing.
        /// </summary>
        float skillTimer;
        /// <summary>
        /// Stays -1 when no energy-spending element has a timeout deactivation condition.
        /// </summary>
        protected float skillDuration = -1;
        protected SkillUnitsFilter unitsFilter;
        /// <summary>
        /// Radius handed to area searches; it stays 0 when no units filter with a positive range or
        /// velocity is found.
        /// </summary>
        protected float maxUnitsRange;
        public readonly int slotIndex;

        /// <summary>
        /// Range and duration are derived first; the timer then starts at the slot's await
        /// duration, so a fresh helper waits before its first attempt.
        /// </summary>
        protected AISkillAssistantBase(AIBase ai, SkillData skillData, int slotIndex)
        {
            this.ai = ai;
            this.skillData = skillData;
            this.slotIndex = slotIndex;

            InitUnitFilter();
            InitSkillDuration();

            this.skillTimer = this.ai.GetSkillSlotAwaitDuration(this.slotIndex);
        }

        /// <summary>
        /// True only with skill data present, enough energy for its cost and no remaining cooldown.
        /// </summary>
        public virtual bool isEnoughEnergy
        {
            get
            {
                if (skillData == null)
                {
                    return false;
                }
                Player player = this.ai.GetOwner();
                if (player.skillEnergy < skillData.energy)
                {
                    return false;
                }
                return Battle.current.skills.GetCooldown(player, skillData) <= 0;
            }
        }

        void InitUnitFilter()
        {
            // Uses the first element that both spends energy and carries a units filter; later
            // matching elements are ignored.
            SkillDataElement skillDataElement = skillData.items.FirstOrDefault(x => x.isSpendsEnergy && x.filter is SkillUnitsFilter);
            if (skillDataElement == null)
            {
                return;
            }

            this.unitsFilter = skillDataElement.filter as SkillUnitsFilter;
            if (this.unitsFilter == null)
            {
                return;
            }

            // A non-positive inRange leaves the range at 0, so a growing area can start from zero.
            if (unitsFilter.inRange > 0)
            {
                maxUnitsRange = unitsFilter.inRange;
            }

            // For an expanding area the reach at expiry is added: inRange 3, rangeVelocity 2 and a
            // 1.5 s timeout give 3 + 1.5 * 2 = 6.
            if (unitsFilter.rangeVelocity > 0)
            {
                SkillModificatorConditionTimeout timeout =
                    skillDataElement.deactivateConditionsInfo.OfType<SkillModificatorConditionTimeout>().FirstOrDefault();
                if (timeout != null)
                {
                    maxUnitsRange += timeout.time*unitsFilter.rangeVelocity;
                }
            }
        }

        /// <summary>
        /// Takes the timeout of the first energy-spending element that has one; elements without a
        /// timeout are passed over.
        /// </summary>
        void InitSkillDuration()
        {
            for (int i = 0; i < skillData.items.Length; i++)
            {
                SkillDataElement item = skillData.items[i];
                if (!item.isSpendsEnergy)
                {
                    continue;
                }

                var timeouts = item.deactivateConditionsInfo.OfType<SkillModificatorConditionTimeout>();
                SkillModificatorConditionTimeout timeout = timeouts.FirstOrDefault();

                if (timeout == null)
                {
                    continue;
                }

                skillDuration = timeout.time;
                return;
            }
        }

        /// <summary>
        /// Per-tick hook for subclasses; it is called even when energy is short and the timer is
        /// still running.
        /// </summary>
        public virtual void AdvancedUpdate(float deltaTime)
        {
        }

        /// <summary>
        /// The timer only counts down while the skill is affordable and off cooldown, so time spent
        /// without energy does not shorten the wait. With a 2 s await and 0.5 s ticks, the first
        /// attempt comes on the fourth affordable tick.
        /// </summary>
        public virtual void AdvanceTick(float deltaTime)
        {
            // Lets subclasses drop test state built up while waiting, because it may be stale once
            // energy returns.
            if (!isEnoughEnergy)
            {
                ResetTest();
                return;
            }

            this.skillTimer -= deltaTime;

            if (this.skillTimer > 0)
            {
                return;
            }

            // Clamping keeps an overshoot from carrying into later ticks; after a failed attempt
            // the next tick tries again at once.
            this.skillTimer = 0;

            if (!TryToUseSkill())
            {
                return;
            }

            // The wait restarts only after a successful cast.
            this.skillTimer = ai.GetSkillSlotAwaitDuration(this.slotIndex);
        }

        /// <summary>
        /// Returns whatever the skills module reports for starting the skill at the given world
        /// position on behalf of the owner.
        /// </summary>
        protected virtual bool UseSkill(UnityEngine.Vector2 position)
        {
            Player player = ai.GetOwner();
            return Battle.current.skills.StartSkillForPlayer(player, position, skillData, null);
        }

        /// <summary>
        /// Implementations decide whether conditions favour casting now, call UseSkill and return
        /// its result, or false if they decline.
        /// </summary>
        public abstract bool TryToUseSkill();

        /// <summary>
        /// Called when a decision cycle is abandoned or finished; the base keeps no such state.
        /// </summary>
        protected virtual void ResetTest()
        {
        }
    }

    public class AISkillAverageMorale : AISkillAssistantBase
    {
        public AISkillAverageMorale(AIBase ai, SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
        }

        /// <summary>
        /// Casts only when the owner's morale stars exceed the average over living players, the
        /// owner included, by at least 2. Owner 5 with others at 1 and 3 averages 3, and since 5 -
        /// 2 is not below 3 the skill is used at the origin.
        /// </summary>
        public override bool TryToUseSkill()
        {
            float ownerMoralePower = ai.GetOwner().GetMoraleStarsCount();
            float averageMorale = 0;
            int playersCount = 0;
            Player[] players = Battle.current.players.players;
            for (int i = 0; i < players.Length; i++)
            {
                Player player = players[i];
                if (player.dead)
                {
                    continue;
                }
                averageMorale += players[i].GetMoraleStarsCount();
                playersCount++;
            }

            if (ownerMoralePower - 2 < averageMorale/playersCount)
            {
                return false;
            }

            return UseSkill(UnityEngine.Vector2.zero);
        }
    }
    
    public class AISkillBreakAllMagic : AISkillAssistantBase
    {
        /// <summary>
        /// Highest area weight seen so far in the current wait; the cast is held back until the
        /// weight drops below it.
        /// </summary>
        float heatmapValue;

        /// <summary>
        /// Reused buffer filled by PointInfo.GetModificators for each point.
        /// </summary>
        readonly List<ModificatorBase> modificators = new List<ModificatorBase>();

        public AISkillBreakAllMagic(AIBase ai, SkillData skillData, int slotIndex) : base(ai, skillData, slotIndex)
        {
        }

        protected override void ResetTest()
        {
            base.ResetTest();
            heatmapValue = 0;
        }

        /// <summary>
        /// Scores each non-neutral point by the effects on it and targets the one most in the
        /// owner's disfavour.
        /// </summary>
        bool TryToUseSkillToPoints()
        {
            var points = Battle.current.gameplay.points;
            Player neutral = Battle.current.players.neutral;
            Player owner = this.ai.GetOwner();
            int bestPoint = -1;
            int bestMagicBalance = 0;

            for (int i = 0; i < points.Count; i++)
            {
                PointInfo point = points[i];
                               
                Player pointOwner = point.GetOwner();
                if (pointOwner == neutral)
                {
                    continue;
                }
                
                point.GetModificators(modificators);
                int magicBalance = 0;
                for (int j = 0; j < modificators.Count; j++)
                {
                    ModificatorBase modificator = modificators[j];
                    AISkillAssistant.AffectType affectType = modificator.skillElement.skillItem.skillData.affectType;
                    if (affectType == AISkillAssistant.AffectType.None)
                    {
                        continue;
                    }
                   
                    // On an allied point a positive effect counts +1 and a negative one -1; on an
                    // enemy point the signs flip. An enemy point with two positive effects and one
                    // negative scores -2 + 1 = -1.
                    if (Battle.current.players.InAlliance(owner, pointOwner))
                    {
                        magicBalance += affectType == AISkillAssistant.AffectType.Positive ? 1 : -1;
                    }
                    else
                    {
                        magicBalance += affectType == AISkillAssistant.AffectType.Positive ? -1 : 1;
                    }
                }

                // Points with a zero or positive balance are not worth clearing.
                if (magicBalance >= 0)
                {
                    continue;
                }
                // The most negative balance wins; on a tie the earlier point is kept.
                if (bestPoint < 0 || magicBalance < bestMagicBalance)
                {
                    bestPoint = i;
                    bestMagicBalance = magicBalance;
                }
            }
            return bestPoint >= 0 ? UseSkill(points[bestPoint].GetPosition()) : false;
        }

        /// <summary>
        /// Weights units by their net effect balance and casts at the heatmap's best area once the
        /// best weight starts to fall.
        /// </summary>
        bool TryToUseOnUnits()
        {
            AIHeatmap heatmap = ai.GetUnitsHeatmap();
            // The heatmap is shared through the bot, so it is cleared before this skill's units
            // are added.
            heatmap.Clear();

            Player owner = ai.GetOwner();
            Player neutral = Battle.current.players.neutral;

            var groups = Battle.current.units.groups;
            var group = groups.first;
            while (group != null)
            {
                var currentGroup = group;
                group = group.next;
                Player groupOwner = currentGroup.owner;
                if (groupOwner == neutral)
                {
                    continue;
                }

                bool inAlliance = Battle.current.players.InAlliance(owner, groupOwner);
                var unit = currentGroup.units.first;
                while (unit != null)
                {
                    var current = unit;
                    unit = unit.next;

                    // Net count of negative over positive effects on the unit; a unit whose
                    // effects cancel out contributes nothing.
                    int skillsCount = current.negativeSkillsCount - current.positiveSkillsCount;
                    if (skillsCount == 0)
                    {
                        continue;
                    }

                    // After flipping, a negative count means the unit's effects favour the owner's
                    // side: more positive on an ally, more negative on an enemy.
                    if (!inAlliance)
                    {
                        skillsCount = -skillsCount;
                    }
                    heatmap.AddUnit(current, skillsCount < 0);
                }
            }

            UnityEngine.Vector2 heatmapPos;
            // The search radius comes from the units filter range, including any expansion over
            // the skill's lifetime.
            float backValue = heatmap.FindBestPositionAndWeightForAreaSkill(this.maxUnitsRange, out heatmapPos);
            // Waits for a peak: weights 2, 5 and then 4 over successive attempts record 2, record
            // 5, and then cast at the position found with weight 4. heatmapValue starts at 0, so a
            // negative weight casts at once.
            if (this.heatmapValue <= backValue)
            {
                this.heatmapValue = backValue;
                return false;
            }

            // Clears the recorded peak so the next cycle starts fresh.
            ResetTest();

            return UseSkill(heatmapPos);
        }


        /// <summary>
        /// Point targets take precedence; unit areas are tried only when no point has a negative
        /// balance or the point cast fails.
        /// </summary>
        public override bool TryToUseSkill()
        {
            if (TryToUseSkillToPoints())
            {
                ResetTest();
                return true;
            }

            // Returns false while the unit heatmap weight is still rising, so AdvanceTick retries
            // on the next tick without restarting the wait.
            return TryToUseOnUnits();
        }
    }
}

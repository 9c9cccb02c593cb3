/*
 * Makes a skill condition ready after a configured delay measured in simulation ticks: the runtime
 * Condition starts its timer at info.time and AdvanceTick counts it down.
 */
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Conditions
{

    public class SkillModificatorConditionTimeout : SkillModifyConditionInfoBase
    {

        /// <summary>
        /// Note: if time value <= 0, isReady this condition will be set true after next world update.
        /// </summary>
        [Header("Time")]
        public float time;

        public override SkillModifyCondition Create()
        {
            return new Condition(this);
        }

        public class Condition : SkillModifyCondition
        {
            public Condition(SkillModificatorConditionTimeout info) : base(info)
            {
                this.info = info;
                timer = info.time;
            }

            public SkillModificatorConditionTimeout info { get; private set; }
            public float timer { get; private set; }

            public override bool needInCursor
            {
                get { return false; }
            }

            public override SkillModifyCondition Clone()
            {
                // base.Clone rebuilds the condition through Create, which resets timer to
                // info.time, so the remaining time is copied back to keep the countdown from
                // restarting.
                var skill = base.Clone() as Condition;
                if (skill == null) return null;

                skill.timer = timer;
                return skill;
            }

            public override void AdvanceTick(float deltaTime)
            {
                base.AdvanceTick(deltaTime);
                if (isReady)
                    return;

                // For example, time 1.5 with ticks of 0.5 gives 1.0, 0.5 and then 0.0, so
                // readiness is set on the third tick. Once ready, the timer stops changing.
                timer -= deltaTime;
                if (timer <= 0.0f)
                {
                    isReady = true;
                }
            }
        }
    }
}

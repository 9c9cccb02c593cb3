/*
 * Changes the attack coefficient of units that enter, stay in or leave the filtered area, using
 * the passes of UnitsEvents. Each enabled pass checks its condition against the unit's current
 * attackCoefficient. If the condition holds, the pass adds the skill to the unit with a
 * Modificator built from that pass's FloatValue and autoDestroyOnTime.
 */
namespace BRINOLIO.Database.Skills
{
    using BRINOLIO.Gameplay.Modules.Units;
    using BRINOLIO.Database.Skills;
    using BRINOLIO.Database.Values;
    using UnityEngine;

    public class UnitsOnFieldAttackCoefficientEffect : UnitsEvents<UnitsOnFieldAttackCoefficientEffect>
    {

        /// <summary>
        /// Applying runs value.Eval on the unit's attackCoefficient. Reverting runs
        /// value.EvalReverse on the coefficient as it is at that moment, not on a stored original.
        /// </summary>
        [System.Serializable]
        public class Modificator : UnitModificatorBase
        {
            public FloatValue value;
            public float time;
            public bool timer;

            public Modificator() { }

            public Modificator(FloatValue value, float time)
            {
                this.value = value;
                this.time = time;
                // A negative time, such as the default autoDestroyOnTime of -1, leaves the timer
                // off.
                this.timer = this.time >= 0f;
            }

            public override ModificatorBase Clone() => new Modificator() {
                value = this.value,
                time = this.time,
                timer = this.timer,
            };

            public override bool AdvanceTick(float deltaTime)
            {
                // Untimed modificators always return true. Timed ones count down: time 2 with
                // steps of 1.5 gives 0.5 and then -1, returning true and then false.
                if (this.timer == false) return true;

                this.time -= deltaTime;
                return this.time >= 0f;
            }

            public override void Apply(Unit unit)
            {
                unit.attackCoefficient = this.value.Eval(unit.attackCoefficient);
            }

            public override void Revert(Unit unit)
            {
                // Without a timer, the change stays on the unit after revert.
                if (this.timer == false) return;
                
                unit.attackCoefficient = this.value.EvalReverse(unit.attackCoefficient);

            }
        }

        /// <summary>
        /// Each pass is switched on by its own bool and uses its own FloatValue and condition.
        /// </summary>
        [Header("On Enter")]
        public bool isEnter;
        public FloatValue onEnter = new FloatValue();
        public SkillInfo.Condition.ValueValidator enterCondition;
        
        [Header("On Leave")]
        public bool isLeave;
        public FloatValue onLeave = new FloatValue();
        public SkillInfo.Condition.ValueValidator leaveCondition;
        
        [Header("On Stay")]
        public bool isStay;
        public FloatValue onStay = new FloatValue();
        public SkillInfo.Condition.ValueValidator stayCondition;

        protected override bool IsOnEnter() => this.isEnter;
        protected override bool IsOnLeave() => this.isLeave;
        protected override bool IsOnStay() => this.isStay;

        protected override void OnUnitEnter(Unit unit)
        {
            // The condition reads the coefficient before this modificator is added.
            if (this.enterCondition.IsValid(unit.attackCoefficient, this.skillItem) == true) {
                unit.skills.AddSkill(unit, this.skillItem.skill, new Modificator(this.onEnter, this.autoDestroyOnTime));
            }
        }

        protected override void OnUnitLeave(Unit unit)
        {
            // The leave pass adds the skill again with onLeave rather than removing it.
            if (this.leaveCondition.IsValid(unit.attackCoefficient, this.skillItem) == true) {
                unit.skills.AddSkill(unit, this.skillItem.skill, new Modificator(this.onLeave, this.autoDestroyOnTime));
            }
        }

        protected override void OnUnitStay(Unit unit)
        {
            if (this.stayCondition.IsValid(unit.attackCoefficient, this.skillItem) == true) {
                unit.skills.AddSkill(unit, this.skillItem.skill, new Modificator(this.onStay, this.autoDestroyOnTime));
            }
        }
    }
    
}

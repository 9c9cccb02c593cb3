/*
 * Base for skill elements that react to units entering, staying in or leaving the filtered area.
 * Activation runs up to three GetUnits passes at the skill position. IsOnEnter, IsOnStay and
 * IsOnLeave switch the passes on, and all three default to false. Every unit a pass returns goes
 * to the matching OnUnit hook, which does nothing unless overridden.
 */
namespace BRINOLIO.Database.Skills
{
    using Gameplay.Modules.Units;
    using UnityEngine;

    public class UnitsEvents<T> : UnitsFilter<T> where T : SkillInfoElementBase
    {

        /// <summary>
        /// Subclasses read this when they build modificators; at the default -1 those timers stay
        /// off.
        /// </summary>
        [Header("Events")]
        public float autoDestroyOnTime = -1f;

        protected override void OnActivate()
        {
            base.OnActivate();
            
            var value = this.skillItem.position;
            if (this.IsOnEnter() == true) {
                // Each predicate pairs the range result with whether the unit already carries this
                // skill. GetUnits still adds any unit that passes its own range check, whatever
                // the predicate returns.
                var units = this.GetUnits(value, (unit, inRange) =>
                                                 inRange == true && unit.skills.ContainsSkill(this.skillItem.skill) == false);
                foreach (var unit in units) {
                    this.OnUnitEnter(unit);
                }
            }
            if (this.IsOnStay() == true) {
                var units = this.GetUnits(value, (unit, inRange) => inRange == true && unit.skills.ContainsSkill(this.skillItem.skill) == true);
                foreach (var unit in units) {
                    this.OnUnitStay(unit);
                }
            }
            if (this.IsOnLeave() == true) {
                var units = this.GetUnits(value, (unit, inRange) => inRange == false && unit.skills.ContainsSkill(this.skillItem.skill) == true);
                foreach (var unit in units) {
                    this.OnUnitLeave(unit);
                }
            }
        }

        protected virtual bool IsOnEnter() => false;
        protected virtual bool IsOnStay() => false;
        protected virtual bool IsOnLeave() => false;

        protected virtual void OnUnitEnter(Unit unit) {}

        protected virtual void OnUnitStay(Unit unit) {}

        protected virtual void OnUnitLeave(Unit unit) {}

    }

}

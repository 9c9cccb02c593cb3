/*
 * Adds this skill to units entering the filtered area and removes it from units that leave, each
 * pass switched on by its bool; this class never enables the stay pass. The attached Modificator
 * leaves the unit untouched in both Apply and Revert. It only carries a countdown taken from
 * autoDestroyOnTime.
 */
using System;
using BRINOLIO.Gameplay.Modules.Units;

namespace BRINOLIO.Database.Skills
{
    using BRINOLIO.Gameplay.Modules.Units;
    using BRINOLIO.Database.Skills;
    using BRINOLIO.Database.Values;
    using UnityEngine;

    public class UnitsOnFieldIgnoreMoraleAndSmithyEffect : UnitsEvents<UnitsOnFieldIgnoreMoraleAndSmithyEffect>
    {
        [Serializable]
        public class Modificator : UnitModificatorBase
        {
            public float time;
            public bool timer;

            public Modificator() { }

            public Modificator(float time)
            {
                this.time = time;
                // A negative time, such as the default of -1, leaves the timer off.
                this.timer = this.time >= 0f;
            }

            public override ModificatorBase Clone() => new Modificator() {
                time = this.time,
                timer = this.timer,
            };

            public override bool AdvanceTick(float deltaTime)
            {
                // Untimed modificators always return true; timed ones return false once time drops
                // below zero.
                if (this.timer == false) return true;

                this.time -= deltaTime;
                return this.time >= 0f;
            }

            public override void Apply(Unit unit)
            {
                
            }

            public override void Revert(Unit unit)
            {
                if (this.timer == false) return;
                
            }
        }
        
        [Header("On Enter")]
        public bool isEnter;
        
        [Header("On Leave")]
        public bool isLeave;

        protected override bool IsOnEnter() => this.isEnter;
        protected override bool IsOnLeave() => this.isLeave;

        protected override void OnUnitEnter(Unit unit)
        {
            unit.skills.AddSkill(unit, this.skillItem.skill, new Modificator(this.autoDestroyOnTime));
        }

        protected override void OnUnitLeave(Unit unit)
        {
            // The skill is removed whatever the modificator's timer holds.
            unit.skills.RemoveSkill(unit, this.skillItem.skill);
        }
        
    }
    
}

/*
 * Changes the personal defence value of each filtered point near the skill through a modificator.
 * Activation attaches one modificator per point after the base visual step. Deactivation removes
 * the skill's modificator from the points matched at that time. Each modificator applies the
 * configured value on Apply, its reverse on Revert, and can count down an optional timer.
 */
using System.Collections.Generic;
using BRINOLIO.Database.EnergySkills.Modificators;
using BRINOLIO.Database.Values;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills
{
    public class PointsDefenseSelected : PointsFilter<PointsDefenseSelected>
    {
        [Header("DefenceValue")]
        public FloatValue value = new FloatValue();
        
        [Header("Time")] 
        public float autoDestroyOnTime = -1f;

        public override IEnumerable<PointInfo> GetObjects()
        {
            return GetPoints(skillItem.position);
        }
        
        protected override void OnActivate()
        {
            base.OnActivate();
            var points = GetObjects();
            foreach (var modulePoint in points)
            {
                // Each point gets its own modificator carrying this skill, the value and the timer
                // length.
                modulePoint.AddSkill(skillItem.skill, new Modificator(this, value, autoDestroyOnTime));
            }
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            // Points are found again with current owners and levels, so this set can differ from
            // the one that received modificators on activation.
            var points = GetObjects();
            foreach (var modulePoint in points)
            {
                modulePoint.RemoveSkill(skillItem.skill);
            }
        }

        public class Modificator : PointVisualModificatorBase
        {
            private ISkillVisualPoints skill;
            public float time;
            public bool timer;
            public FloatValue defenseValue;

            public Modificator()
            {
                
            }
            
            public Modificator(ISkillVisualPoints skill, FloatValue defenseValue, float time)
            {
                this.skill = skill;
                this.defenseValue = defenseValue;
                this.time = time;
                // Negative time, as in the default -1, turns the timer off.
                this.timer = this.time >= 0f;
            }

            public override ModificatorBase Clone()
            {
                return new Modificator()
                {
                    skill = skill,
                    time = time,
                    timer = timer,
                    defenseValue = defenseValue
                };
            }

            public override void Apply(PointInfo point)
            {
                point.baseModule.personalDefenceValue = defenseValue.Eval(point.baseModule.personalDefenceValue);
            }

            public override void Revert(PointInfo point)
            {
                // The reverse is taken from the defence value as it stands, not from a saved one.
                point.baseModule.personalDefenceValue = defenseValue.EvalReverse(point.baseModule.personalDefenceValue);
            }

            /// <summary>
            /// Untimed modificators return false at once; timed ones return true while the
            /// remaining time stays zero or more.
            /// </summary>
            public override bool AdvanceTick(float deltaTime)
            {                
                if(!timer)
                {
                    return false;
                }
                time -= deltaTime;
                return (time >= 0f);
            }


        }
        
    }
}

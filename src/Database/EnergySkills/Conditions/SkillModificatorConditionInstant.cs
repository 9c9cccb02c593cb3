/*
 * Creates a skill modifier condition that becomes ready as soon as its skill's activation mode
 * allows. Non-touch activation makes it ready at once, while touch activation waits for drag start
 * or drag end, depending on the element's touch control setting.
 */
using BRINOLIO.Gameplay.Scene;
using UnityEngine;

namespace BRINOLIO.Database.EnergySkills.Conditions
{
	public class SkillModificatorConditionInstant : SkillModifyConditionInfoBase
    {
        public class Condition : SkillModifyCondition
        {
            public Condition(SkillModificatorConditionInstant info) : base(info)
            {

            }

            public override void AdvanceTick(float deltaTime)
            {
                base.AdvanceTick(deltaTime);

                // Readiness is latched: once set, later ticks return here and never clear it.
                if (this.isReady == true) return;

                var element = this.skillElement;
                // A touch skill whose touch control is neither DragBegin nor DragEnd never becomes
                // ready here.
                if (element.isActivatedByTouch == true)
                {
                    if (element.owner.isSkillDragging == true && element.element.touchControl == SkillDataElement.TouchActivationControl.DragBegin)
                    {
                        this.isReady = true;
                    }
                    else if (element.owner.isSkillDragging == false && element.element.touchControl == SkillDataElement.TouchActivationControl.DragEnd)
                    {
                        this.isReady = true;
                    }
                }
                else
                {
                    this.isReady = true;
                }
            }
        }

        public override SkillModifyCondition Create()
        {
            return new SkillModificatorConditionInstant.Condition(this);
        }
    }
}

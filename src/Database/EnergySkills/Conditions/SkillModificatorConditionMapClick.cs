/*
 * Decides when a map-click condition of a skill becomes ready, by reacting to mouse presses and,
 * for touch activation, to per-frame polling. Create builds a runtime Condition bound to this
 * component's settings. Each Update of that condition sends a synthetic left click through
 * OnMouseDown while touch activation is on and no skill is being dragged. OnMouseDown sets isReady
 * according to activateCondition, and may cancel the skill item. It then reports whether the
 * element is left in a state whose activation conditions are all ready.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BRINOLIO.Database.EnergySkills.Conditions
{
    [System.Serializable]
    public class SkillModificatorConditionMapClick : SkillModifyConditionInfoBase
    {

        /// <summary>
        /// Chooses how a click sets readiness. AnywayByClick always sets it. IfFilterHasMatched
        /// sets it only when the element's filter returns at least one object. CancelIfMissed
        /// cancels the skill item when the filter returns nothing.
        /// </summary>
        public enum ActivateCondition
        {
            AnywayByClick = 0,
            IfFilterHasMatched = 1,
            CancelIfMissed = 2
        }

        [Header("Activetion details")]
        public ActivateCondition activateCondition = ActivateCondition.AnywayByClick;
        /// <summary>
        /// When true, a right click cancels the skill item instead of being treated as an
        /// activation click. When false, a right click goes through the same activation rules as a
        /// left click.
        /// </summary>
        public bool cancelOnRightClick = true;

        public override SkillModifyCondition Create()
        {
            return new Condition(this);
        }

        public class Condition : SkillModifyCondition
        {
            public Condition(SkillModificatorConditionMapClick info) : base(info)
            {
                this.info = info;
            }

            public SkillModificatorConditionMapClick info { get; private set; }

            public override bool needInCursor
            {
                get { return true; }
            }

            public override void Update(float deltaTime)
            {
                base.Update(deltaTime);
                UpdateDrag();
            }

            /// <summary>
            /// The result of the synthetic click is discarded. Polling has no further effect once
            /// the condition is ready, because OnMouseDown returns early then.
            /// </summary>
            void UpdateDrag()
            {
                var element = skillElement;

                if (!element.isActivatedByTouch) return;
                if (element.owner.isSkillDragging) return;

                OnMouseDown(PointerEventData.InputButton.Left);
            }

            public override bool OnMouseDown(PointerEventData.InputButton button)
            {
                base.OnMouseDown(button);

                // Once ready, further clicks neither change the state nor report success.
                if (isReady)
                    return false;

                if (button == PointerEventData.InputButton.Right && info.cancelOnRightClick)
                {
                    skillElement.skillItem.Cancel();
                    return true;
                }

                switch (info.activateCondition)
                {
                    case ActivateCondition.AnywayByClick:
                        isReady = true;
                        break;

                    case ActivateCondition.IfFilterHasMatched:
                        var modifies = skillElement.element.filter.GetObjects(skillElement);
                        if (modifies != null && modifies.Count != 0)
                        {
                            isReady = true;
                        }
                        break;

                    case ActivateCondition.CancelIfMissed:
                        var modifies2 = skillElement.element.filter.GetObjects(skillElement);
                        if (modifies2 == null || modifies2.Count == 0)
                        {
                            skillElement.skillItem.Cancel();
                        }
                        else
                        {
                            isReady = true;
                        }
                        break;
                }
    
                // An activated, uncancelled element that spends energy reports its
                // conditions-ready flag. Otherwise success needs an element that is not yet
                // activated, cancelled or complete.
                if (skillElement.isActivated && !skillElement.isCancelled && skillElement.element.isSpendsEnergy)
                {
                    return skillElement.areActivationConditionsReady;
                }

                return !skillElement.isActivated && !skillElement.isCancelled && !skillElement.isComplete &&
                       skillElement.areActivationConditionsReady;
            }
        }
    }
}

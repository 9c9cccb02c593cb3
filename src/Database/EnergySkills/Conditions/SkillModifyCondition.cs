/*
 * Base runtime state for one skill activation condition, tied to a skill element by its unique id.
 * The element is looked up lazily from the current battle and cached. Setting isReady notifies
 * that element, so Init must bind a live element before any subclass marks itself ready.
 * Subclasses override the tick, update and mouse hooks, which do nothing here.
 */
using BRINOLIO.Gameplay;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BRINOLIO.Database.EnergySkills.Conditions
{
    public abstract class SkillModifyCondition
    {
        public SkillModifyCondition(SkillModifyConditionInfoBase conditionInfo)
        {
            this.conditionInfo = conditionInfo;
        }

        int skillElementId = -1;
        SkillElement _skillElement = null;

        public SkillElement skillElement
        {
            get
            {
                // An id of -1 means unbound. A failed lookup resets the id to -1, so later reads
                // return null without querying the battle again.
                if (skillElementId == -1)
                    return null;

                if (_skillElement == null)
                    _skillElement = Battle.current.skills.GetSkillElement(skillElementId);

                if (_skillElement == null)
                    skillElementId = -1;

                return _skillElement;
            }
            private set
            {
                _skillElement = value;

                if (value == null)
                    skillElementId = -1;
                else
                    skillElementId = value.uniqueId;
            }
        }

        public Vector2 mousePosition
        {
            get { return skillElement.mousePosition; }
        }

        bool _isReady;

        public SkillModifyConditionInfoBase conditionInfo { get; private set; }

        public virtual bool isReady
        {
            get { return _isReady; }
            protected set
            {
                _isReady = value;
                // Every assignment notifies the element, even when the value is unchanged.
                skillElement.OnConditionChanged(this);
            }
        }

        /// <summary>
        /// return true if activation element "tap and click";
        /// </summary>
        public virtual bool needInCursor
        {
            get
            {
                const bool  inCursorActivation = true;
                return skillElement.isActivatedByTouch == inCursorActivation;
            }
        }

        /// <summary>
        /// Sets readiness without notifying the skill element, unlike the isReady setter.
        /// </summary>
        public void SetReadyInstant()
        {
            _isReady = true;
        }

        public void Init(SkillElement skillElement)
        {
            this.skillElement = skillElement;
        }

        public virtual SkillModifyCondition Clone()
        {
            var instantiate = conditionInfo.Create();
            // Only the id is copied, not the cached element, so the clone resolves its element on
            // first access. Readiness is copied without notification.
            instantiate.skillElementId = skillElementId;
            instantiate._isReady = _isReady;
            return instantiate;
        }

        public virtual void AdvanceTick(float deltaTime)
        {

        }

        public virtual void OnMouseMove()
        {
        }

        public virtual bool OnMouseDown(PointerEventData.InputButton button)
        {
            return false;
        }

        public virtual void Update(float deltaTime)
        {
        }
    }
}

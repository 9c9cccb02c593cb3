/*
 * Base for skill effect elements. Setup binds the skill item and its progress values, and Activate
 * then dispatches to one overridable hook chosen by the skill item's moving state. The battle and
 * the owner are resolved on each read: the battle from the current battle, the owner through the
 * bound skill item.
 */
using System.Collections.Generic;
using BRINOLIO.Extensions;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Scene;

namespace BRINOLIO.Database.Skills {
    using UI = UnityEngine.UI;

    public class SkillInfoElementBase : DatabaseMonoItem<SkillInfoElementBase>, IDatabaseSkillItem {

        protected Battle battle => Battle.current;
        protected SkillItem skillItem { get; private set; }
        protected Player owner => this.skillItem.owner;

        private float progress = 1f;
        private float lastProgress = 1f;

        public void SetBattle(Battle battle) {

        }

        public Player GetOwner() {

            return this.owner;

        }

        public Battle GetBattle() {

            return this.battle;

        }

        /// <summary>
        /// Setup must run before GetOwner, GetProgress or Activate, since each of them reads the
        /// bound skill item.
        /// </summary>
        public virtual void Setup(Battle battle, SkillItem skillItem, float progress = 1f, float lastProgress = 1f) {

            this.progress = progress;
            this.lastProgress = lastProgress;
            this.skillItem = skillItem;

        }

        public virtual List<ISceneObject> GetObjects() {

            return null;

        }

        protected virtual void OnMoveBegin() {

        }

        protected virtual void OnMove() {

        }

        protected virtual void OnMoveEnd() {

        }

        protected virtual void OnActivate() {
            
        }

        protected virtual void OnDeactivate() {

        }

        /// <summary>
        /// Subclasses override this to expose the number that ValueValidator compares against its
        /// threshold.
        /// </summary>
        public virtual float GetValue() {
            return 0f;
        }

        /// <summary>
        /// Stored progress is reported only outside movement. During any moving phase the element
        /// reports full progress.
        /// </summary>
        public virtual float GetProgress() {
            if (this.skillItem.GetMovingState() == SkillItem.MovingState.None) {
                return this.progress;
            }
            return 1f;
        }

        public virtual float GetLastProgress() {
            if (this.skillItem.GetMovingState() == SkillItem.MovingState.None) {
                return this.lastProgress;
            }
            return 1f;
        }

        /// <summary>
        /// Each moving state maps to one hook. A skill run through Begin, Move, End and then None
        /// calls OnMoveBegin, OnMove, OnMoveEnd and OnActivate in turn.
        /// </summary>
        public void Activate() {
            switch (this.skillItem.GetMovingState()) {
                
                case SkillItem.MovingState.None: this.OnActivate(); break;
                case SkillItem.MovingState.Begin: this.OnMoveBegin(); break;
                case SkillItem.MovingState.Move: this.OnMove(); break;
                case SkillItem.MovingState.End: this.OnMoveEnd(); break;
                
            }
        }

        public void Deactivate() {
            
            this.OnDeactivate();

        }

    }
}

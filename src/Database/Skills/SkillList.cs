/*
 * Groups several skill elements and drives them as one. Setup and lifecycle callbacks go to every
 * child, scene objects are merged, and progress and value come from the first child.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Scene;

namespace BRINOLIO.Database.Skills {
    using Gameplay.Scene;
    public class SkillList : SkillInfoElement<SkillList> {

        public SkillInfoElementBase[] elements;

        private List<ISceneObject> tmpList = new List<ISceneObject>();
        /// <summary>
        /// Base setup runs before the children, so this list's own battle and skill item are set
        /// first; each child receives the same progress values.
        /// </summary>
        public override void Setup(Battle battle, SkillItem skillItem, float progress = 1f, float lastProgress = 1f) {

            base.Setup(battle, skillItem, progress, lastProgress);
            var items = this.elements;
            foreach (var item in items) {

                item.Setup(battle, skillItem, progress, lastProgress);

            }
        }

        /// <summary>
        /// Joins each child's objects in element order into one reused buffer, skipping children
        /// that return null; the next call overwrites that buffer.
        /// </summary>
        public override List<ISceneObject> GetObjects() {

            this.tmpList.Clear();

            var items = this.elements;
            foreach (var element in items) {

                var objs = element.GetObjects();
                if (objs != null) {

                    this.tmpList.AddRange(objs);

                }

            }

            return this.tmpList;

        }

        public override float GetProgress() {

             // While the skill item is moving, progress comes from this element itself rather than
             // from its children.
             if (this.skillItem.GetMovingState() == SkillItem.MovingState.Move) {

                 var value = base.GetProgress();

                 return value;
             }

            if (this.elements.Length == 0) return base.GetValue();

            // Only the first child drives progress; later children do not affect it.
            var firstElement = this.elements[0];
            var p = firstElement.GetProgress();

            return p;

        }

        public override float GetValue() {
            
            if (this.elements.Length == 0) return base.GetValue();

            return this.elements[0].GetValue();
        }

        /// <summary>
        /// Move begin, move and move end each just activate the children, so the children see
        /// activation but not the separate move phases.
        /// </summary>
        protected override void OnMoveBegin() {

            var items = this.elements;
            foreach (var item in items) {

                item.Activate();

            }

        }

        protected override void OnMove() {

            var items = this.elements;
            foreach (var item in items) {

                item.Activate();

            }

        }

        protected override void OnMoveEnd() {

            var items = this.elements;
            foreach (var item in items) {

                item.Activate();

            }

        }

        protected override void OnActivate() {

            var items = this.elements;
            foreach (var item in items) {

                item.Activate();

            }

        }

        protected override void OnDeactivate() {

            var items = this.elements;
            foreach (var item in items) {

                item.Deactivate();

            }

        }

    }

}

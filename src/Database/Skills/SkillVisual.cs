/*
 * Base skill element that draws a use effect on each object from GetObjects on activation and
 * destroys it on deactivation. While the skill is being moved it draws move effects. GetObjects
 * returns null here and every step enumerates it, so a subclass must override it with a non-null
 * sequence.
 */
using UnityEngine;

namespace BRINOLIO.Database.Skills
{
    public class SkillVisual<T> : SkillInfoElement<T> where T : SkillInfoElementBase
    {
        [Header("Visual Effects")]
        public SkillVisualEffect onMoveEveryObjectEffect;
        public SkillVisualEffect onUseEveryObjectEffect;

        public virtual System.Collections.Generic.IEnumerable<BRINOLIO.Gameplay.Scene.ISceneObject> GetObjects()
        {
            return null;
        }

        protected override void OnActivate()
        {
            // Effects are drawn before the base activation runs, and deactivation likewise removes
            // them first.
            var objects = GetObjects();
            foreach (var obj in objects)
            {
                skillItem.DrawVisualEffect(false, this, onUseEveryObjectEffect, obj);
            }

            base.OnActivate();
        }

        protected override void OnDeactivate()
        {
            var objects = GetObjects();
            foreach (var obj in objects)
            {
                skillItem.DestroyVisualEffect(this, onUseEveryObjectEffect, obj);
            }

            base.OnDeactivate();
        }

        protected override void OnMoveBegin()
        {
            var objects = GetObjects();
            foreach (var obj in objects)
            {
                skillItem.DrawVisualEffect(true, this, onMoveEveryObjectEffect, obj);
            }

            base.OnMoveBegin();
        }

        protected override void OnMove()
        {
            var objects = GetObjects();
            foreach (var obj in objects)
            {
                // During the move the effect is drawn at each object's position rather than on the
                // object.
                skillItem.DrawVisualEffect(true, this, onMoveEveryObjectEffect, obj.GetPosition());
            }

            base.OnMove();
        }

        protected override void OnMoveEnd()
        {
            // Removes this element's move effect for all objects at once.
            skillItem.DestroyVisualEffect(this, onMoveEveryObjectEffect);
            base.OnMoveEnd();
        }
    }
}

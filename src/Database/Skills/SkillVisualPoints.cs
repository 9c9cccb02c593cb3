/*
 * Base for point skills that manages three visual effects: one on each targeted point during a
 * move, one on each point on use, and a highlight on every point the filters allow regardless of
 * range. Subclasses supply GetObjects for targets and GetAllPointsByFilter for highlights; both
 * return null here. During a move the class keeps the last target set, so points that leave it
 * lose their effect. Deactivation destroys all three effects, and move end destroys the move and
 * highlight effects.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;
using UnityEngine.Extensions;
using BRINOLIO.Gameplay;

namespace BRINOLIO.Database.Skills
{
    public class SkillVisualPoints<T> : SkillProgress<T>, ISkillVisualPoints where T : SkillInfoElementBase
    {
        [Header("Visual Effects")]
        public SkillVisualEffect onMoveEveryObjectEffect;
        public SkillVisualEffect onUseEveryObjectEffect;

        public SkillVisualEffect onHilightEveryObjectEffect;

        /// <summary>
        /// Targets from the previous move step. When this is a deferred query, enumerating it again
        /// re-runs the filters with the position given at its own call.
        /// </summary>
        private IEnumerable<PointInfo> lastPoints;

        public virtual IEnumerable<PointInfo> GetObjects()
        {
            return null;
        }

        // Метод вернёт ВСЕ(не только Range-пересечение) точки(по любым фильтрам, что указали вместе с самим скилом)
        // Это касается Points Filter скила
        // Так же, метод включения модификации подсветки точек (OnHilightPoints) использует его ТОЛЬКО
        // И так же, может переопределяться в порождённых классах.   
        public virtual IEnumerable<PointInfo> GetAllPointsByFilter()
        {           
            return null;
        }

        protected override void OnActivate()
        {
            var objects = GetObjects();
            foreach (var obj in objects)
            {
                skillItem.DrawVisualEffect(false, this, onUseEveryObjectEffect, obj);
            }

            base.OnActivate();
        }

        protected override void OnDeactivate()
        {
            // Removes all three effects for this element without disposing them.
            ClearVisualEffects(false);
            base.OnDeactivate();
        }

        public void ClearVisualEffects(bool dispose)
        {
            skillItem.DestroyVisualEffect(this, onMoveEveryObjectEffect, dispose);
            skillItem.DestroyVisualEffect(this, onUseEveryObjectEffect, dispose);
            skillItem.DestroyVisualEffect(this, onHilightEveryObjectEffect, dispose);
        }
        
        protected override void OnMoveBegin()
        {
            if (onMoveEveryObjectEffect != null)
                onMoveEveryObjectEffect.CreatePool();

            if (onHilightEveryObjectEffect != null)
                onHilightEveryObjectEffect.CreatePool();

            var objects = GetObjects();
            // A null target list or skillItem logs an error and ends the move start before the
            // base step runs.
            if(objects == null)
            {
                Debug.LogError("points == null");
                return;
            }

            if(skillItem == null)
            {
                Debug.LogError("skillItem == null");
                return;
            }


            foreach (var obj in objects)
            {
                skillItem.DrawVisualEffect(true, this, onMoveEveryObjectEffect, obj);
            }


            lastPoints = objects;
                HilightPoints();

            base.OnMoveBegin();
        }

        /// <summary>
        /// Drops the current highlights and draws them again from the filter's current result.
        /// </summary>
        public void OnOwnerPointsChanged()
        {
            skillItem.DestroyVisualEffect(this, onHilightEveryObjectEffect);
            HilightPoints();
        }

        private void HilightPoints()
        {
            var points = GetAllPointsByFilter();
            // A null result, as from this class's default, draws no highlight.
            if (points == null)
                return;

            foreach (var obj in points)
            {
                skillItem.DrawVisualEffect(true, this, onHilightEveryObjectEffect, obj);
            }
        }

        protected override void OnMove()
        {           
            var points = GetObjects();

            // Points that were in the previous set but are missing from the new one lose their
            // move effect. With no previous set, nothing is removed.
            var tmp = lastPoints?.Where(x => points.Contains(x) == false);
            if (tmp != null && tmp.Any())
                foreach (var ll in tmp)
                {
                    skillItem.DestroyVisualEffect(this, onMoveEveryObjectEffect, ll);
                }

            lastPoints = points;
            // Effects are then drawn for every current point, including points kept from the last
            // step.
            foreach (var point in lastPoints)
            {
                skillItem.DrawVisualEffect(true, this, onMoveEveryObjectEffect, point);
            }

            base.OnMove();
        }

        protected override void OnMoveEnd()
        {
            // Move and highlight effects are removed, while use effects stay until deactivation.
            skillItem.DestroyVisualEffect(this, onMoveEveryObjectEffect);
            skillItem.DestroyVisualEffect(this, onHilightEveryObjectEffect);
            base.OnMoveEnd();
        }
    }
}

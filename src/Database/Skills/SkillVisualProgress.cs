/*
 * Base skill element that draws a progress effect at the skill's position on activation. During a
 * move it draws a center range effect at that position and removes it when the move ends.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Database.Skills
{
    public class SkillVisualProgress<T> : SkillInfoElement<T> where T : SkillInfoElementBase
    {
        [UnityEngine.Header("Visual Effects (Progress)")]
        public SkillVisualEffect centerRangeEffect;

        public SkillVisualEffect onProgressEffect;

        public virtual IEnumerable<PointInfo> GetObjects()
        {
            return null;
        }

        protected override void OnActivate()
        {
            skillItem.DrawVisualEffect(true, this, onProgressEffect, skillItem.position);
            base.OnActivate();
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
        }

        protected override void OnMoveBegin()
        {
            // The range effect appears at move start only for the local player's skills, though
            // OnMove draws it for any owner.
            if (owner == battle.players.me)
            {
                skillItem.DrawVisualEffect(true, this, centerRangeEffect, skillItem.position);
            }

            base.OnMoveBegin();
        }

        protected override void OnMove()
        {
            skillItem.DrawVisualEffect(true, this, centerRangeEffect, skillItem.position);
            base.OnMove();
        }

        protected override void OnMoveEnd()
        {
            skillItem.DestroyVisualEffect(this, centerRangeEffect);
            base.OnMoveEnd();
        }
    }
}

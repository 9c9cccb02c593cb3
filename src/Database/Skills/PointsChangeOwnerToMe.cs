/*
 * Hands the filtered points near the skill to the skill's owner by attaching a modificator to each
 * one. The modificator records the point's previous owner and, if timed, gives the point back when
 * reverted. Deactivation removes the skill's modificator only from the points the filter matches
 * at that moment.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using BRINOLIO.Gameplay.Scene;
using UnityEngine;

namespace BRINOLIO.Database.Skills
{
    public class PointsChangeOwnerToMe : PointsFilter<PointsChangeOwnerToMe>
    {
        [Header("Time")] 
        public float autoDestroyOnTime = -1f;        
        
        protected override void OnActivate()
        {
            var points = GetPoints(skillItem.position);
            foreach (var point in points)
            {
                // point.GetOwner() is read before the modificator is applied, so it holds the
                // owner to restore later.
                point.AddSkill(skillItem.skill, new Modificator(point.GetOwner(), owner, autoDestroyOnTime));
            }
        }

        protected override void OnDeactivate()
        {
            // The filter runs again, so a point whose new owner no longer fits ownerFilter is not
            // reached here.
            var points = GetPoints(skillItem.position);
            foreach (var point in points)
            {
                point.RemoveSkill(skillItem.skill);
            }
        }

        [System.Serializable]
        public class Modificator : PointModificatorBase
        {
            public Player oldOwner;
            public Player newOwner;
            public float time;
            public bool timer;
            
            /// <summary>
            /// Called only by Clone, which sets every field itself.
            /// </summary>
            private Modificator()
            {
                
            }
            public Modificator(Player oldOwner, Player newOwner, float time)
            {
                this.oldOwner = oldOwner;
                this.newOwner = newOwner;
                       
                this.time = time;
                // Negative time, as in the default -1, means no timer.
                this.timer = this.time >= 0f;
            }

            public override ModificatorBase Clone()
            {
                return new Modificator()
                {
                    oldOwner = oldOwner,
                    newOwner = newOwner,
                    time = time,
                    timer = timer
                };
            }
            
            public override bool AdvanceTick(float deltaTime)
            {             
                if(!timer)
                {
                    return false;
                }
                time -= deltaTime;
                return (time >= 0f);
            }

            public override void Apply(PointInfo point)
            {
                point.baseModule.Catch(newOwner);
            }

            public override void Revert(PointInfo point)
            {
                // Without a timer the new owner keeps the point after the modificator is removed.
                if(timer)
                {
                    point.baseModule.Catch(oldOwner);
                }
            }
        }    
    }
}

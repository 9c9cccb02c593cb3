/*
 * Lowers the level of each filtered point near the skill by a set count on activation. On
 * deactivation it raises the points it finds at that moment by the same count.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Database.Skills
{
    public class PointsDecreaseLevel : PointsFilter<PointsIncreaseLevel>
    {
        [UnityEngine.Header("Value (>= 1)")] 
        public int levels = 1;  
        
        protected override void OnActivate()
        {        
            var points = GetPoints(skillItem.position);
            foreach (var point in points)
            {

                // Any count of 1 or less, including 0 or negatives, still lowers the level once; a
                // count of 3 lowers it three times.
                if (levels > 1)
                {
                    for (int i = 0; i < levels; i++)
                    {
                        point.baseModule.DecreaseLevel();
                    }
                }
                else
                {
                    point.baseModule.DecreaseLevel();
                }
            }
        }

        protected override void OnDeactivate()
        {
            // Points are filtered again, so level bounds now see the lowered levels.
            var points = GetPoints(skillItem.position);
            foreach (var point in points)
            {
                if (levels > 1)
                {
                    for (int i = 0; i < levels; i++)
                    {
                        point.baseModule.IncreaseLevel();
                    }
                }
                else
                {
                    point.baseModule.IncreaseLevel();
                }
            }
        }
        
        /// <summary>
        /// Supplies the same points to the inherited visual effects.
        /// </summary>
        public override IEnumerable<PointInfo> GetObjects()
        {
            return GetPoints(skillItem.position);
        }
    }
}

/*
 * For each point around the skill position, it allocates the point's whole units, truncating any
 * fraction, and adds pointsPerUnit morale per allocated unit to the owner.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills { public class PointsValueToMorale : PointsFilter<PointsValueToMorale> {
        public int pointsPerUnit;

        protected override void OnActivate() {
            var points = GetPoints(skillItem.position);
            foreach (var point in points) {
                var allocated = point.baseModule.Allocate((int)point.baseModule.value);
                owner.AddMoralePoints(allocated * pointsPerUnit);
            }
        }
    }
}

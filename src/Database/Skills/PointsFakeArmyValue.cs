/*
 * Fake army value skill: it selects the points around the skill position as its objects, and its
 * activation and deactivation only run the base behaviour.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Database.Skills {
    public class PointsFakeArmyValue : PointsFilter<PointsFakeArmyValue> {
        public override IEnumerable<PointInfo> GetObjects() { return GetPoints(skillItem.position); }

        protected override void OnActivate() {
            base.OnActivate();
        }

        protected override void OnDeactivate() {
            base.OnDeactivate();
        }
    }
}

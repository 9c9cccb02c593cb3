/*
 * Hides the value of every point found around the skill position on activation and shows it again
 * on deactivation, finding the points afresh each time rather than remembering them.
 */
using BRINOLIO.Gameplay.Modules.Gameplay;

namespace BRINOLIO.Database.Skills {
    public class PointsHideValue : PointsFilter<PointsHideValue> {
        protected override void OnActivate() {
            var points = GetPoints(skillItem.position);
            foreach (var point in points) {
                point.HideValue();
            }
        }

        protected override void OnDeactivate() {
            var points = GetPoints(skillItem.position);
            foreach (var point in points) {
                point.ShowValue();
            }
        }
    }
}

/*
 * Raises the level of every point around the skill position on activation and lowers it the same
 * number of times on deactivation, re-querying the points each time.
 */
using System.Collections.Generic;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsIncreaseLevel : PointsFilter<PointsIncreaseLevel> {

        [Header("Value (>= 1)")]
        public int levels = 1;

        public override IEnumerable<PointInfo> GetObjects() { return GetPoints(skillItem.position); }

        protected override void OnActivate() {
            base.OnActivate();
            var points = GetObjects();

            foreach (var point in points) {
                // Any levels of 1 or less gives exactly one call: levels 3 calls IncreaseLevel
                // three times, while 0 or -2 still calls it once.
                if (levels > 1) {
                    for (int i = 0; i < levels; i++) {
                        point.baseModule.IncreaseLevel();
                    }
                }
                else {
                    point.baseModule.IncreaseLevel();
                }
            }

        }

        protected override void OnDeactivate() {
            base.OnDeactivate();
            var points = GetObjects();
            foreach (var point in points) {
                // Mirrors OnActivate, so each point is lowered as many times as it was raised.
                if (levels > 1) {
                    for (int i = 0; i < levels; i++) {
                        point.baseModule.DecreaseLevel();
                    }
                }
                else {
                    point.baseModule.DecreaseLevel();
                }
            }
        }
    }
}

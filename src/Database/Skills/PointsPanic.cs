/*
 * Panic skill: for each point around the skill position, it splits the point's value evenly among
 * the other points of the same owner and sends each share with Go.
 */
using System.Linq;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsPanic : PointsFilter<PointsPanic> {
        [Header("Panic")]
        public bool value;

        protected override void OnActivate() {
            ApplyValue(value);
        }

        protected override void OnDeactivate() {
            ApplyValue(!value);
        }

        void ApplyValue(bool value) {
            // A false argument does nothing, so with the field true only activation spreads
            // values. Example: a value of 30 with three other points sends 10 to each.
            if (!value) return;
            var points = GetPoints(skillItem.position);

            foreach (var point in points) {
                var others = battle.gameplay.GetFilteredPoints(p => p != point && p.GetOwner() == point.GetOwner());
                var count = others.Count();
                var v = point.GetValue() / count;
                foreach (var p in others) {
                    point.Go(p, v);
                }
            }
        }
    }
}

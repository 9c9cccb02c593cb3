/*
 * Adds units to points around the skill position through baseModule.Inside. The amount is either
 * the configured value or, with setMaxUnits, set relative to each house's maximum. With
 * getGetUnitsFromPlayer, the amount is capped at the owner's unit count and then taken back out of
 * the owner's points.
 */
using System.Collections.Generic;
using System.Linq;
using BRINOLIO.Database.Values;
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsValue : PointsFilter<PointsValue> {
        public bool setMaxUnits;
        public bool oneGroupToAllPoints;
        public bool getGetUnitsFromPlayer;
        [Header("Value")]
        public FloatWithPercentValue value = new FloatWithPercentValue();

        public override IEnumerable<PointInfo> GetObjects() { return GetPoints(skillItem.position); }

        protected override void OnActivate() {
            base.OnActivate();

            if (setMaxUnits) {
                SetMaxUnits();
                return;
            }

            var points = GetObjects();
            var v = value.GetValue();

            if (getGetUnitsFromPlayer) {
                v = Mathf.Min(v, GetOwner().GetUnitsCount());
            }

            // Example: v of 30 over 3 points gives 10 each with oneGroupToAllPoints, and 30 each
            // otherwise.
            var vNew = oneGroupToAllPoints ? v / points.Count() : v;
            foreach (var point in points) {
                point.baseModule.Inside(this.owner, 1, -1, vNew, true, true, null, null);
            }

            if (getGetUnitsFromPlayer) {
                var pointsOfOwner = battle.gameplay.points
                    .Where(x => x.GetOwner() == GetOwner())
                    .ToList();
                for (int i = 0; i < pointsOfOwner.Count; i++) {
                    var point = pointsOfOwner[i];
                    // Spreads the remaining amount over the points not yet visited, capped by each
                    // point's value. For example, v of 30 over values 5, 20 and 20 takes 5, 12.5
                    // and 12.5. Any amount left after the last point is not taken.
                    var dt = v / (pointsOfOwner.Count - i);
                    dt = Mathf.Min(dt, point.GetValue());
                    point.baseModule.value -= dt;
                    v -= dt;
                }
            }
        }


        void SetMaxUnits() {
            var points = GetObjects();
            points = points.Where(x => x.baseModule.type == PointInfo.Type.House);
            foreach (var point in points) {
                int max = point.GetMaxValue();
                var n = value.Eval(max);
                var addValue = 0f;
                if (this.value.GetSign() == Sign.Add) {
                    addValue = n;
                }
                else {
                    if (this.value.GetSign() == Sign.Set) {
                        // Set only adds the shortfall: n of 40 with 25 inside adds 15, and with 45
                        // inside adds 0. Signs other than Add and Set also add 0.
                        if (n > point.baseModule.value) {
                            addValue = n - point.baseModule.value;
                        }
                    }
                }

                point.baseModule.Inside(this.owner, 1, -1, addValue, true, true, null, null);
            }

            this.owner.RecalcUnitsCount();
        }
    }
}

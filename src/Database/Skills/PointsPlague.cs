/*
 * Plague skill: activation passes the plague field to ApplyValue, and deactivation passes its
 * negation. ApplyValue has an empty body, so neither changes any state.
 */
using BRINOLIO.Gameplay;
using BRINOLIO.Gameplay.Modules.Gameplay;
using UnityEngine;

namespace BRINOLIO.Database.Skills {
    public class PointsPlague : PointsFilter<PointsPlague> {
        [Header("Plague")]
        public bool value;

        protected override void OnActivate() {
            ApplyValue(value);
        }

        protected override void OnDeactivate() {
            ApplyValue(!value);
        }

        void ApplyValue(bool value) {
        }
    }
}
